/*
 * Keeps unpaid tickets in a list and mirrors them to a text file of [Ticket N] sections with
 * Key=Value lines. The constructor loads the file once. Add, a successful Remove, and any
 * ApplyInterest that charges something then call Save, which rewrites the whole file. Per-ticket
 * interest is computed by TicketRecord.ApplyInterest.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace PMORemade
{
    internal sealed class TicketLedger
    {
        private readonly string path;
        private readonly List<TicketRecord> tickets = new List<TicketRecord>();
        /// <summary>
        /// Next Id handed out by Add. Load raises it to one past the highest Id read, so new
        /// tickets don't reuse stored Ids.
        /// </summary>
        private int nextId = 1;

        public TicketLedger(string path)
        {
            this.path = path;
            Load();
        }

        public int Count
        {
            get { return tickets.Count; }
        }

        public int Total
        {
            // Sums the interest-adjusted amounts, not the base amounts. Returns 0 when there are
            // no tickets.
            get { return tickets.Sum(ticket => ticket.CurrentAmount); }
        }

        public IReadOnlyList<TicketRecord> Tickets
        {
            get { return tickets; }
        }

        public TicketRecord Oldest
        {
            // The earliest issue day wins, and ties go to the lower Id. Returns null when there
            // are no tickets.
            get { return tickets.OrderBy(ticket => ticket.IssuedGameDay).ThenBy(ticket => ticket.Id).FirstOrDefault(); }
        }

        public TicketRecord Add(string offence, string description, int amount, int currentGameDay)
        {
            // Both amount fields start equal, and interest counts from the issue day, so nothing
            // is charged on that day.
            TicketRecord ticket = new TicketRecord
            {
                Id = nextId++,
                Offence = offence,
                Description = description,
                BaseAmount = amount,
                CurrentAmount = amount,
                IssuedGameDay = currentGameDay,
                LastInterestGameDay = currentGameDay
            };

            tickets.Add(ticket);
            Save();
            return ticket;
        }

        public int ApplyInterest(int currentGameDay, float dailyPercent)
        {
            int changed = 0;
            foreach (TicketRecord ticket in tickets)
            {
                // Each ticket returns the days it was charged for, so two tickets each three days
                // behind give 6.
                changed += ticket.ApplyInterest(currentGameDay, dailyPercent);
            }

            if (changed > 0)
            {
                Save();
            }

            return changed;
        }

        public bool Remove(TicketRecord ticket)
        {
            // Removal is by reference. A ticket not in the list returns false and leaves the file
            // untouched.
            bool removed = tickets.Remove(ticket);
            if (removed)
            {
                Save();
            }

            return removed;
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));

            List<string> lines = new List<string>
            {
                "# PMORemade unpaid ticket ledger. This file is managed by the script."
            };

            // Sections are written in Id order, each preceded by a blank line. Numbers use
            // invariant culture so Load parses them back the same way.
            foreach (TicketRecord ticket in tickets.OrderBy(item => item.Id))
            {
                lines.Add(string.Empty);
                lines.Add("[Ticket " + ticket.Id.ToString(CultureInfo.InvariantCulture) + "]");
                lines.Add("Offence=" + ticket.Offence);
                lines.Add("Description=" + ticket.Description);
                lines.Add("BaseAmount=" + ticket.BaseAmount.ToString(CultureInfo.InvariantCulture));
                lines.Add("CurrentAmount=" + ticket.CurrentAmount.ToString(CultureInfo.InvariantCulture));
                lines.Add("IssuedGameDay=" + ticket.IssuedGameDay.ToString(CultureInfo.InvariantCulture));
                lines.Add("LastInterestGameDay=" + ticket.LastInterestGameDay.ToString(CultureInfo.InvariantCulture));
            }

            File.WriteAllLines(path, lines);
        }

        private void Load()
        {
            if (!File.Exists(path))
            {
                // With no file the ledger starts empty and nextId stays at 1.
                return;
            }

            TicketRecord current = null;
            foreach (string rawLine in File.ReadAllLines(path))
            {
                // Lines are trimmed, so surrounding spaces on keys and values are ignored. Blank
                // lines and # lines are skipped.
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
                {
                    continue;
                }

                if (line.StartsWith("[Ticket ", StringComparison.Ordinal) && line.EndsWith("]", StringComparison.Ordinal))
                {
                    current = new TicketRecord();
                    // Takes the text between the 8-character prefix and the closing bracket, so
                    // [Ticket 12] gives 12. An unparsable Id leaves it at 0.
                    string idText = line.Substring(8, line.Length - 9);
                    int id;
                    if (int.TryParse(idText, NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
                    {
                        current.Id = id;
                    }

                    tickets.Add(current);
                    // nextId advances before the cleanup below, so the Id of a dropped ticket is
                    // still not reused.
                    nextId = Math.Max(nextId, current.Id + 1);
                    continue;
                }

                if (current == null)
                {
                    continue;
                }

                int split = line.IndexOf('=');
                // Skips lines without '=' or with an empty key. Splitting at the first '=' keeps
                // any later '=' inside the value.
                if (split <= 0)
                {
                    continue;
                }

                string key = line.Substring(0, split);
                string value = line.Substring(split + 1);
                SetValue(current, key, value);
            }

            // Drops tickets whose header Id didn't parse or whose CurrentAmount is missing,
            // unparsable or not positive.
            tickets.RemoveAll(ticket => ticket.Id <= 0 || ticket.CurrentAmount <= 0);
        }

        private static void SetValue(TicketRecord ticket, string key, string value)
        {
            // Unknown keys are ignored, a repeated key overwrites the earlier value, and an
            // unparsable number keeps the field's previous value.
            switch (key)
            {
                case "Offence":
                    ticket.Offence = value;
                    break;
                case "Description":
                    ticket.Description = value;
                    break;
                case "BaseAmount":
                    int baseAmount;
                    if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out baseAmount))
                    {
                        ticket.BaseAmount = baseAmount;
                    }
                    break;
                case "CurrentAmount":
                    int currentAmount;
                    if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out currentAmount))
                    {
                        ticket.CurrentAmount = currentAmount;
                    }
                    break;
                case "IssuedGameDay":
                    int issuedDay;
                    if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out issuedDay))
                    {
                        ticket.IssuedGameDay = issuedDay;
                    }
                    break;
                case "LastInterestGameDay":
                    int interestDay;
                    if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out interestDay))
                    {
                        ticket.LastInterestGameDay = interestDay;
                    }
                    break;
            }
        }
    }
}
