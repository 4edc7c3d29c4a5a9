// The start program: does what Unity's player does on a device. It opens the first scene, runs the
// engine stand-in's frames and turns typed commands into the device's input. Nothing of the game's.
using System;
using UnityEngine;

namespace Start
{
    public static class Program
    {
        /// <summary>dotnet run --project Start [scene [seed]] &lt; commands.txt (a seed makes the boards repeat)</summary>
        public static int Main(string[] args)
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            if (args.Length > 1)
            {
                UnityEngine.Random.InitState(int.Parse(args[1]));
            }
            Host host = new Host(Console.Out);
            host.Open(args.Length > 0 ? args[0] : "LoadingScene");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!host.Execute(line))
                {
                    break;
                }
            }
            return 0;
        }
    }
}
