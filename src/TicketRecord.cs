/*
 * Holds one unpaid ticket with its base and current amount, plus the game days used to compound
 * interest.
 */
using System;

namespace PMORemade
{
    internal sealed class TicketRecord
    {
        public int Id { get; set; }
        public string Offence { get; set; }
        public string Description { get; set; }
        public int BaseAmount { get; set; }
        public int CurrentAmount { get; set; }
        public int IssuedGameDay { get; set; }
        public int LastInterestGameDay { get; set; }

        public int ApplyInterest(int currentGameDay, float dailyPercent)
        {
            int elapsedDays = currentGameDay - LastInterestGameDay;
            if (elapsedDays <= 0 || dailyPercent <= 0.0f)
            {
                return 0;
            }

            // Compounds once per elapsed day, rounding up, and adds at least 1 each day. For
            // example, 100 at 50% over two days becomes 150, then 225.
            for (int i = 0; i < elapsedDays; i++)
            {
                CurrentAmount = Math.Max(CurrentAmount + 1, (int)Math.Ceiling(CurrentAmount * (1.0f + dailyPercent / 100.0f)));
            }

            LastInterestGameDay = currentGameDay;
            return elapsedDays;
        }
    }
}
