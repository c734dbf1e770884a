// The start: loads the splash scene and plays the commands read from standard input, one a line.
using System;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            Host.Begin();
            Engine.Frames(Host.FramesAfterCommand);
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
                Console.Write(Host.Run(line));
        }
    }
}
