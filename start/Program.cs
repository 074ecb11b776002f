using System;
using UnityEngine;

// Builds the scene, then reads one typed command a line (tap X, back, wait S, pause, quit) and
// prints the screen after each. The player log goes to standard error.
Scene scene = Scene.Build();
Console.WriteLine(scene.Screen());
string line;
while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    Console.WriteLine("> " + line);
    Console.WriteLine(scene.Do(line));
}
// A phone pauses the app as the player leaves it (so the game saves), and the engine writes PlayerPrefs.
EngineHost.Pause();
