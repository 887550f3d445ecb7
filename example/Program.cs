// The start: does Unity's part for the game, reading one command a line until the input ends.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Console.WriteLine("PlayerPrefs: " + PlayerPrefs.path);
        Shell.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (Console.IsInputRedirected)
            {
                Console.WriteLine("> " + line);
            }
            try
            {
                string output = Shell.Run(line);
                if (output != "")
                {
                    Console.WriteLine(output);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e);
            }
        }
    }
}
