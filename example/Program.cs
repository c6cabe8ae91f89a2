// The host's part: loads the scene, then plays it from typed commands, one a line, until the input
// ends or the game quits. After each command it prints what the player sees.
using System;
using KitchenTD.Example;
using UnityEngine;

KitchenScene scene = KitchenScene.Load();
Console.WriteLine(scene.Describe());
string line;
while (!Host.HasQuit && (line = Console.ReadLine()) != null)
{
    if (line.Trim().Length == 0) continue;
    Console.WriteLine("> " + line);
    scene.Execute(line);
    Console.WriteLine(scene.Describe());
}
