/*
 * Holds a witness ped, marked persistent on construction, together with an expiry time. HasVoided
 * reports true once the local clock passes that expiry.
 */
using System;
using GTA;
using GTA.Math;
using GTA.Native;

namespace PMORemade
{
    internal class WitnessHandler
    {
        private DateTime ExpiresAt { get; set; }
        public Ped Witness { get; }
        public int autohash { get; }

        public WitnessHandler(DateTime expiresAt, Ped ped, int autohash)
        {
            this.ExpiresAt = expiresAt;
            this.Witness = ped;
            ped.IsPersistent = true;
            this.autohash = autohash;
        }

        public bool HasVoided()
        {
            return ExpiresAt < DateTime.Now;
        }
    }
}
