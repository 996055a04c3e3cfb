// A plain stand-in for ScriptHookVDotNet's v3 scripting API, which runs only inside the game. It holds
// only the members the script calls; the host side (a test or examples/Host) raises Tick, moves the
// clock and records deaths and arrests.
using System;
using GTA.Math;

namespace GTA
{
    public abstract class Script
    {
        public event EventHandler Tick;

        /// <summary>
        /// Called by the host side once a frame, as the game does.
        /// </summary>
        public void RaiseTick()
        {
            Tick?.Invoke(this, EventArgs.Empty);
        }
    }

    public class Ped
    {
        public bool IsPersistent { get; set; }
    }

    public static class World
    {
        /// <summary>
        /// The game clock. It starts at default(DateTime), day 0, and only the host side moves it.
        /// </summary>
        public static DateTime CurrentDate { get; set; }
    }
}

namespace GTA.Math
{
    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }
}

namespace GTA.UI
{
    public static class Notification
    {
        public static void Show(string message)
        {
            Console.WriteLine(message);
        }
    }
}

namespace GTA.Native
{
    public enum Hash
    {
        GET_SAFE_COORD_FOR_PED,
        _GET_TIME_SINCE_LAST_DEATH,
        _GET_TIME_SINCE_LAST_ARREST
    }

    public class OutputArgument
    {
        internal object result;

        public T GetResult<T>()
        {
            return (T)result;
        }
    }

    public static class Function
    {
        /// <summary>
        /// When the host side last saw the player die or get arrested; null means never.
        /// </summary>
        public static DateTime? LastDeath { get; set; }
        public static DateTime? LastArrest { get; set; }

        public static T Call<T>(Hash hash, params object[] arguments)
        {
            switch (hash)
            {
                case Hash._GET_TIME_SINCE_LAST_DEATH:
                    return (T)(object)MillisecondsSince(LastDeath);
                case Hash._GET_TIME_SINCE_LAST_ARREST:
                    return (T)(object)MillisecondsSince(LastArrest);
                case Hash.GET_SAFE_COORD_FOR_PED:
                    Vector3 point = new Vector3((float)arguments[0], (float)arguments[1], (float)arguments[2]);
                    // The world here is flat ground at height 0, so only a point below it has no safe spot.
                    if (point.Z < 0.0f)
                    {
                        return (T)(object)false;
                    }

                    bool onGround = (bool)arguments[3];
                    ((OutputArgument)arguments[4]).result = onGround ? new Vector3(point.X, point.Y, 0.0f) : point;
                    return (T)(object)true;
                default:
                    throw new NotSupportedException(hash.ToString());
            }
        }

        private static int MillisecondsSince(DateTime? moment)
        {
            return moment.HasValue ? (int)(DateTime.Now - moment.Value).TotalMilliseconds : -1;
        }
    }
}
