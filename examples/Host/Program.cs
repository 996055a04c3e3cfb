// Plays the part of the game and its script hook, and no more: it starts the scripts, raises Tick and
// moves the game clock on. Usage: Host.exe DAYS, run from the folder that holds scripts/.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GTA;

namespace Host
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            int days = int.Parse(args[0]);
            // Creates every Script subclass in the script's assembly, as the hook does when it loads
            // its scripts folder.
            List<Script> scripts = Assembly.Load("PMORemade").GetTypes()
                .Where(type => type.IsSubclassOf(typeof(Script)) && !type.IsAbstract)
                .Select(type => (Script)Activator.CreateInstance(type))
                .ToList();

            // Ticks on day 0 and on each following day, the last tick falling on the final day.
            for (int day = 0; day <= days; day++)
            {
                foreach (Script script in scripts)
                {
                    script.RaiseTick();
                }

                World.CurrentDate = World.CurrentDate.AddDays(1);
            }
        }
    }
}
