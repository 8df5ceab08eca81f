// The start: builds the game's scene, then runs one command a line from standard input until it ends.
using System;

GameScene.Build();
string line;
while ((line = Console.ReadLine()) != null)
    GameScene.Run(line);
