// Stand-in for Fabric Answers analytics: nothing is sent; each event is printed and kept.
using System;
using System.Collections.Generic;

namespace Fabric.Answers
{
    public static class Answers
    {
        public static readonly List<string> events = new List<string>();

        public static void LogLevelEnd(string levelName, double score, bool success) =>
            Log("LevelEnd " + levelName + " score " + score + " success " + success);

        public static void LogCustom(string eventName) => Log(eventName);

        static void Log(string line)
        {
            events.Add(line);
            Console.WriteLine("Answers: " + line);
        }
    }
}
