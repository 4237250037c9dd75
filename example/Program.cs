// Starts the game as the editor would, with the project's Assets folder, and runs the script of
// commands from the file named on the command line, or from standard input.
using System;
using System.IO;
using UnityEngine;

TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
EngineHost host = EngineHost.Start(RuntimePlatform.WindowsEditor, EngineHost.AssetsFolder(), Path.Combine(Path.GetTempPath(), "game-persistent"));
Console.WriteLine(host.Status());
for (string line = input.ReadLine(); line != null; line = input.ReadLine())
{
	host.Run(line);
}
