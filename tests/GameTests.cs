/*
 * Checks the script's game-facing pieces by setting the static Function.LastDeath,
 * Function.LastArrest, World.CurrentDate and PMORemadeMain.CurrentGameDay, then building a Record,
 * WitnessHandler or ledger and asserting on it. Since that state is shared, each test sets every
 * value it relies on, and the last test restores the console, working folder and clock in finally.
 */
using System;
using System.IO;
using GTA;
using GTA.Math;
using GTA.Native;
using Xunit;

// These tests move the stand-in's clock, timers and console, which are shared by every test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PMORemade.Tests
{
    public class GameTests
    {
        [Theory]
        [InlineData(5000, null, true)]
        [InlineData(null, 5000, true)]
        [InlineData(500, 500, false)]
        [InlineData(31000, 31000, false)]
        public void ACrimeRecordLapsesSoonAfterADeathOrArrest(int? deathAgo, int? arrestAgo, bool voided)
        {
            // Function.Call reports the milliseconds since these moments, or -1 when null, so
            // deathAgo 5000 reads back as about 5000.
            Function.LastDeath = deathAgo.HasValue ? DateTime.Now.AddMilliseconds(-deathAgo.Value) : (DateTime?)null;
            Function.LastArrest = arrestAgo.HasValue ? DateTime.Now.AddMilliseconds(-arrestAgo.Value) : (DateTime?)null;
            // The record's own time is an hour ahead, so only the death or arrest timing can void
            // it: 5000 ms ago voids, while 500 and 31000 do not.
            Assert.Equal(voided, new Record(DateTime.Now.AddHours(1)).HasVoided());
        }

        [Fact]
        public void ACrimeRecordLapsesByWallClockOrGameDay()
        {
            // Cleared so a death or arrest left by the theory above cannot void these records.
            Function.LastDeath = null;
            Function.LastArrest = null;
            // With day 10, Record(10) has lapsed and Record(11) has not.
            PMORemadeMain.CurrentGameDay = 10;
            Assert.True(new Record(DateTime.Now.AddSeconds(-1)).HasVoided());
            Assert.True(new Record(10).HasVoided());
            Assert.False(new Record(11).HasVoided());
        }

        [Fact]
        public void AWitnessIsKeptUntilItsTimePasses()
        {
            Ped ped = new Ped();
            // Building the handler marks the ped persistent, and a time one second past is already
            // void.
            WitnessHandler witness = new WitnessHandler(DateTime.Now.AddSeconds(-1), ped, 7);
            Assert.True(ped.IsPersistent);
            Assert.True(witness.HasVoided());
            Assert.False(new WitnessHandler(DateTime.Now.AddHours(1), ped, 7).HasVoided());
        }

        [Fact]
        public void ASafeCoordinateFallsBackToTheGivenPosition()
        {
            // With onGround true, the point on the flat ground drops from Z 5 to 0; at Z -5
            // Function.Call finds no spot and the given point comes back.
            Assert.Equal(new Vector3(1, 2, 0), WorldHelpers.GetSafeCoordForPed(new Vector3(1, 2, 5), true));
            Vector3 underground = new Vector3(1, 2, -5);
            Assert.Equal(underground, WorldHelpers.GetSafeCoordForPed(underground, true));
        }

        [Fact]
        public void TheScriptChargesInterestOnALaterGameDay()
        {
            string ledgerPath = Path.Combine("scripts", "PMORemade", "Tickets.ini");
            string oldFolder = Environment.CurrentDirectory;
            TextWriter oldOut = Console.Out;
            StringWriter output = new StringWriter();
            try
            {
                // Day 3 counted from DateTime.MinValue, one day after the ticket's day 2, so 5%
                // turns 100 into 105.
                World.CurrentDate = DateTime.MinValue.AddDays(3);
                // PMORemadeMain opens its ledger at a relative path, so a fresh temporary folder
                // keeps the test off any real ledger.
                Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
                new TicketLedger(ledgerPath).Add("Speeding", "", 100, 2);
                PMORemadeMain script = new PMORemadeMain();
                // Redirected after construction, so only the tick's Notification.Show line is
                // captured.
                Console.SetOut(output);
                script.RaiseTick();

                Assert.Equal(3, PMORemadeMain.CurrentGameDay);
                Assert.Equal(105, new TicketLedger(ledgerPath).Total);
                Assert.Equal("1 unpaid tickets now total $105", output.ToString().Trim());
            }
            finally
            {
                Console.SetOut(oldOut);
                Environment.CurrentDirectory = oldFolder;
                World.CurrentDate = default(DateTime);
            }
        }
    }
}
