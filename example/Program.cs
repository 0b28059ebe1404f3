// The example host's entry: keeps PlayerPrefs in player.prefs in the working directory, builds the
// scene, then runs the commands read from stdin (see Host) until the input ends.
using System;
using System.IO;
using UnityEngine;

namespace ExampleHost;

public static class Program
{
    public static void Main()
    {
        PlayerPrefs.FilePath = Path.Combine(Environment.CurrentDirectory, "player.prefs");
        Host.Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string output = Host.Run(line);
            if (output.Length > 0) Console.WriteLine(output);
        }
    }
}
