using System;
using System.IO;
using GTA;
using GTA.UI;

namespace PMORemade
{
    /// <summary>
    /// The script the host starts. It keeps the game day and charges the ledger's daily interest.
    /// </summary>
    public class PMORemadeMain : Script
    {
        // TicketRecord's own example rate.
        private const float DailyInterestPercent = 5.0f;

        private readonly TicketLedger ledger;

        public PMORemadeMain()
        {
            // The host runs scripts from the game folder, so the ledger sits beside the scripts.
            ledger = new TicketLedger(Path.Combine("scripts", "PMORemade", "Tickets.ini"));
            Tick += OnTick;
        }

        /// <summary>
        /// Whole days since DateTime.MinValue, so days saved in the ledger or given to Record compare
        /// across game sessions.
        /// </summary>
        public static int CurrentGameDay { get; set; }

        private void OnTick(object sender, EventArgs e)
        {
            CurrentGameDay = (World.CurrentDate - DateTime.MinValue).Days;
            if (ledger.ApplyInterest(CurrentGameDay, DailyInterestPercent) > 0)
            {
                Notification.Show(ledger.Count + " unpaid tickets now total $" + ledger.Total);
            }
        }
    }
}
