// The start: a console player that does the Unity player's part for the card game, one typed
// command a line (see README.md).
using System;

Player player = new Player (Console.Out);
string line;
while ((line = Console.ReadLine ()) != null && player.Run (line)) {
}
