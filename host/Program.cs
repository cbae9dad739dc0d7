// The start: plays Unity's part. Builds the first scene, runs the player loop and reads the player's commands,
// one a line, from standard input or from the file given as argument.
using System;
using System.IO;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
            Player player = new Player();
            player.Start();
            string line;
            while (!player.Quit && (line = input.ReadLine()) != null)
            {
                player.Run(line);
            }
            if (!player.Quit)
            {
                player.Run("quit");
            }
            int errors = Engine.Errors.Count + player.Failures;
            if (errors > 0)
            {
                Console.WriteLine(errors + " exception(s) were thrown");
            }
            return errors > 0 ? 1 : 0;
        }
    }
}
