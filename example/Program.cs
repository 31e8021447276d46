// The host's start: settings GAME_PREFS (the PlayerPrefs file, default playerprefs.txt) and
// GAME_SEED (the random seed, default from the clock), then one command a line until quit or EOF.
using System;
using UnityEngine;

PlayerPrefs.path = Environment.GetEnvironmentVariable("GAME_PREFS") ?? "playerprefs.txt";
PlayerPrefs.Load();
Host.Start(int.TryParse(Environment.GetEnvironmentVariable("GAME_SEED"), out int seed) ? seed : Environment.TickCount);
string line;
while ((line = Console.ReadLine()) != null)
{
    if (!Host.Execute(line)) return;
}
Host.Execute("quit");
