/*
 * Reads settings from environment variables, then lets command-line options override them, and
 * starts the game. It then echoes each stdin line that is neither blank nor a comment, prefixed
 * with "> ", followed by what Run returned, until input ends or the game quits.
 */
using System;
using UnityEngine;

// Starts the game and feeds it one command a line from stdin, printing what changed after each
static class Program {
	const string Usage = "usage: host [--data DIR] [--promo-port PORT] [--platform NAME] [--lang LANGUAGE] [--verbose]\n"
		+ "commands: tap X Y | swipe X1 Y1 X2 Y2 SECONDS [XM YM] | click STYLE | touch NAME | collide A B [SPEED] | enter A B | exit A B\n"
		+ "  | push NAME X Y Z | break NAME | wait SECONDS | key NAME | lang LANGUAGE | platform NAME | quit yes|no | billing on|off\n"
		+ "  | friend NAME [SCORE] | ads on|off|hide | level N|NAME | show [NAME]";

	static int Main(string[] args) {
		string data = Environment.GetEnvironmentVariable("TRICKYSHOT_DATA");
		// A missing or unparsable value leaves port 0, so the promo host is not mapped.
		int.TryParse(Environment.GetEnvironmentVariable("TRICKYSHOT_PROMO_PORT"), out int port);
		var platform = RuntimePlatform.WindowsPlayer;
		var language = SystemLanguage.English;
		for (int i = 0; i < args.Length; i++) {
			// An option given last with no value gets "", which makes the parsing options throw.
			string next = i + 1 < args.Length ? args[i + 1] : "";
			switch (args[i]) {
			case "--data": data = next; i++; break;
			case "--promo-port": port = int.Parse(next); i++; break;
			case "--platform": platform = Enum.Parse<RuntimePlatform>(next, true); i++; break;
			case "--lang": language = Enum.Parse<SystemLanguage>(next, true); i++; break;
			case "--verbose": Engine.Verbose = true; break;
			// An unknown option prints the usage and exits with code 2.
			default: Console.Error.WriteLine(Usage); return 2;
			}
		}
		var game = new Game();
		Console.Write(game.Start(data, port, platform, language));
		string line;
		while (!Application.isQuitting && (line = Console.ReadLine()) != null) {
			if (line.Trim() == "" || line.TrimStart().StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			Console.Write(game.Run(line));
		}
		return 0;
	}
}
