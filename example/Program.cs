// The example plays the host's part: it starts the game on the Menu scene and reads a player's
// actions from standard input, one a line, until the input ends.
using System;

var host = new Host();
Console.Write(Host.Actions);
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.Write(host.Do(line));
}
