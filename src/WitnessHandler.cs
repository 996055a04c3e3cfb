using System;
using GTA;
using GTA.Math;
using GTA.Native;

namespace PMORemade
{
    internal class WitnessHandler
    {
        private DateTime old { get; set; }
        public Ped Witness { get; }
        public int autohash { get; }

        public WitnessHandler(DateTime old, Ped ped, int autohash)
        {
            this.old = old;
            this.Witness = ped;
            // Marks the ped persistent so the game keeps it in the world while it is tracked.
            ped.IsPersistent = true;
            this.autohash = autohash;
        }

        /// <summary>
        /// True once the stored local clock time has passed.
        /// </summary>
        public bool HasVoided()
        {
            return old < DateTime.Now;
        }
    }
}
