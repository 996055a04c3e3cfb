/*
 * Decides whether a record has lapsed, either by a wall-clock time or game day fixed at
 * construction, or by a recent player death or arrest. Each constructor sets one expiry and parks
 * the other at a value that never fires.
 */
using GTA;
using GTA.Math;
using GTA.Native;
using GTA.UI;
using System;

namespace PMORemade
{
    internal class Record
    {
        DateTime expiresAt;
        /// <summary>
        /// Negative means no game-day expiry, so HasVoided skips that check.
        /// </summary>
        int expiresOnGameDay;
        public Record(DateTime expiresAt) 
        {
            this.expiresAt = expiresAt;
            this.expiresOnGameDay = -1;
        }

        public Record(int expiresOnGameDay)
        {
            this.expiresAt = DateTime.MaxValue;
            this.expiresOnGameDay = expiresOnGameDay;
        }

        public bool HasVoided()
        {
            int sinceDeath = Function.Call<int>(Hash._GET_TIME_SINCE_LAST_DEATH);
            int sinceArrest = Function.Call<int>(Hash._GET_TIME_SINCE_LAST_ARREST);
            bool expired = expiresOnGameDay >= 0 && PMORemadeMain.CurrentGameDay >= expiresOnGameDay;
            // A death or arrest counts only while its timer is strictly between 1000 and 30000.
            bool voided = (sinceDeath > 1000 && sinceDeath < 30000) || (sinceArrest > 1000 && sinceArrest < 30000) || expiresAt < DateTime.Now;
            return voided || expired;
        }
    }
}
