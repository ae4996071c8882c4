using System;
using System.Globalization;
using UnityEngine;

//Starts the game and plays it from commands on standard input, one a line:
//click NAME [N], hold, release, wait SECONDS, show, quit.
Player.Launch(args.Length > 0 ? args[0] : "game.prefs");
Console.Write(Player.Show());
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
        continue;
    if (words[0] == "click" && words.Length > 1)
        Player.Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
    else if (words[0] == "hold")
        Player.Hold();
    else if (words[0] == "release")
        Player.Release();
    else if (words[0] == "wait" && words.Length > 1)
        Player.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
    else if (words[0] == "show")
        Console.Write(Player.Show());
    else
        Console.WriteLine("commands: click NAME [N], hold, release, wait SECONDS, show, quit");
}
PlayerPrefs.Save();
