using GTA;
using GTA.Math;
using GTA.Native;
using GTA.UI;
using System;

namespace PMORemade
{
    internal class Record
    {
        DateTime old;
        int expiresOnGameDay;
        public Record(DateTime old) 
        {
            this.old = old;
            this.expiresOnGameDay = -1;
        }

        public Record(int expiresOnGameDay)
        {
            // MaxValue keeps the wall-clock check from ever voiding a day-based record.
            this.old = System.DateTime.MaxValue;
            this.expiresOnGameDay = expiresOnGameDay;
        }

        public bool HasVoided()
        {
            int att = Function.Call<int>(Hash._GET_TIME_SINCE_LAST_DEATH);
            int def = Function.Call<int>(Hash._GET_TIME_SINCE_LAST_ARREST);
            // A negative day means the record has no in-game expiry and only the wall-clock time
            // can void it.
            bool expired = (expiresOnGameDay >= 0) ? PMORemadeMain.CurrentGameDay >= expiresOnGameDay : false;
            // A death or arrest voids the record only between 1 and 30 seconds after it happened.
            bool voided = (att > 1000 && att < 30000) || (def > 1000 && def < 30000) || old < DateTime.Now;
            return voided || expired;
        }
    }
}
