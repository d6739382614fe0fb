// The start: does the engine's part. It builds the scene named by its first argument ("splash" when
// there is none) and plays it, reading one command a line from standard input: a number runs that
// many seconds of frames and prints what the scene's scripts drive; "space" presses Space for the next
// frame; "look PITCH YAW" turns the scene's camera as a viewer's head tracking would.
using System;
using System.Globalization;
using UnityEngine;

CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scenes.Load(args.Length > 0 ? args[0] : "splash");
string line;
while ((line = Console.ReadLine()) != null)
{
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0) continue;
	if (words[0] == "space") Engine.Press(KeyCode.Space);
	else if (words[0] == "look") Scenes.built["Camera"].transform.eulerAngles = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
	else
	{
		Scenes.Run(float.Parse(words[0]));
		Console.WriteLine(Scenes.Status());
	}
}
