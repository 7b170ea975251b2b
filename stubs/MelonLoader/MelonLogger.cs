// Stand-in for the MelonLoader mod loader's logger: writes each line to the console, so the example and
// the tests see what the pack logs. Lines are also kept in Lines, newest last.
using System;
using System.Collections.Generic;

namespace MelonLoader
{
    public class MelonLogger
    {
        public static readonly List<string> Lines = new List<string>();

        public static void Msg(string txt) { Write(txt); }

        public static void LogError(string txt) { Write("[ERROR] " + txt); }

        static void Write(string line)
        {
            lock (Lines) Lines.Add(line);
            Console.WriteLine(line);
        }

        /// <summary>One logger per effect: its lines carry the effect's name.</summary>
        public class Instance
        {
            readonly string name;

            public Instance(string name) { this.name = name; }

            public void Msg(string txt) { Write("[" + name + "] " + txt); }
        }
    }
}
