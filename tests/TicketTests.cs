/*
 * Exercises TicketLedger and TicketRecord, mostly by writing through one ledger and reading the
 * same file back through a new one, as a restart would. NewPath gives each test its own file under
 * a random temporary folder. The interest tests trace compounding by game day and when the file is
 * rewritten.
 */
using System.IO;
using Xunit;

namespace PMORemade.Tests
{
    public class TicketTests
    {
        private static string NewPath()
        {
            // The folder is not created here; the tests that add tickets without creating it show
            // the ledger writes the file anyway.
            return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "Tickets.ini");
        }

        [Fact]
        public void TicketsAreKeptInTheFileAcrossRestarts()
        {
            string path = NewPath();
            TicketLedger first = new TicketLedger(path);
            first.Add("Speeding", "Over the limit", 100, 4);
            first.Add("Parking", "Red line", 50, 2);

            TicketLedger second = new TicketLedger(path);
            Assert.Equal(2, second.Count);
            Assert.Equal(150, second.Total);
            // Parking was added second but on day 2, before Speeding's day 4.
            Assert.Equal("Parking", second.Oldest.Offence);
            // The next Id is one past the highest loaded, 2.
            Assert.Equal(3, second.Add("Jaywalking", "", 10, 5).Id);
        }

        [Fact]
        public void LoadDropsPaidAndBadSectionsAndKeepsValuesWithEquals()
        {
            string path = NewPath();
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // A key before any section, a value holding '=', a paid ticket at 0 and a section
            // whose Id is not a number.
            File.WriteAllLines(path, new[]
            {
                "CurrentAmount=5",
                "[Ticket 2]", "Description=a=b", "CurrentAmount=30",
                "[Ticket 7]", "CurrentAmount=0",
                "[Ticket x]", "CurrentAmount=40"
            });

            TicketLedger ledger = new TicketLedger(path);
            // Only Ticket 2 is kept.
            Assert.Equal(1, ledger.Count);
            Assert.Equal("a=b", ledger.Tickets[0].Description);
            Assert.Equal(30, ledger.Total);
            // A dropped paid Id is still never reused.
            Assert.Equal(8, ledger.Add("Speeding", "", 10, 0).Id);
        }

        [Fact]
        public void InterestCompoundsDailyWithAtLeastOnePerDay()
        {
            TicketRecord ticket = new TicketRecord { CurrentAmount = 100 };
            // With LastInterestGameDay left unset, day 1 still charges one day.
            Assert.Equal(1, ticket.ApplyInterest(1, 5.0f));
            Assert.Equal(105, ticket.CurrentAmount);
            // 105 at 5% is 110.25, charged as 111.
            Assert.Equal(1, ticket.ApplyInterest(2, 5.0f));
            Assert.Equal(111, ticket.CurrentAmount);

            TicketRecord small = new TicketRecord { CurrentAmount = 100 };
            // 0.1% of 100 is 0.1, charged as a whole 1.
            small.ApplyInterest(1, 0.1f);
            Assert.Equal(101, small.CurrentAmount);
        }

        [Theory]
        [InlineData(3, 5.0f)]
        [InlineData(9, 0.0f)]
        public void AnEarlierDayOrZeroRateChangesNothing(int day, float percent)
        {
            TicketRecord ticket = new TicketRecord { CurrentAmount = 100, LastInterestGameDay = 4 };
            // Day 3 precedes the last charged day 4, and a 0 rate charges nothing, so neither
            // moves the day.
            Assert.Equal(0, ticket.ApplyInterest(day, percent));
            Assert.Equal(100, ticket.CurrentAmount);
            Assert.Equal(4, ticket.LastInterestGameDay);
        }

        [Fact]
        public void LedgerRewritesItsFileOnlyWhenADayElapsed()
        {
            string path = NewPath();
            TicketLedger ledger = new TicketLedger(path);
            ledger.Add("Speeding", "", 100, 1);
            // Deleting the file shows whether a later call writes it again.
            File.Delete(path);

            // Day 1 is the day the ticket was added, so nothing is charged and no file appears.
            Assert.Equal(0, ledger.ApplyInterest(1, 5.0f));
            Assert.False(File.Exists(path));
            // Two days, 100 to 105 to 111, written back to the file.
            Assert.Equal(2, ledger.ApplyInterest(3, 5.0f));
            Assert.Equal(111, new TicketLedger(path).Total);
        }

        [Fact]
        public void PayingATicketRemovesItFromTheFile()
        {
            string path = NewPath();
            TicketLedger ledger = new TicketLedger(path);
            TicketRecord ticket = ledger.Add("Speeding", "", 100, 1);
            ledger.Add("Parking", "", 50, 1);

            Assert.True(ledger.Remove(ticket));
            // The second call finds the ticket already gone and returns false.
            Assert.False(ledger.Remove(ticket));
            Assert.Equal(50, new TicketLedger(path).Total);
        }
    }
}
