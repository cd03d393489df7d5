// The start: a console program that does the Unity player's part and no more. It starts the servers'
// stand-in (unless GAME_HOSTS names other servers), fills the engine's scene table, loads _Boot and
// runs the player loop, reading the commands `tree`, `click PATH`, `type PATH TEXT`, `press`/`drag PATH`, `release [PATH]`, `hold X Y SECONDS`, `wait SECONDS`, `quit`.
// A scene name as the argument makes a debug start: the boot goes to that scene (BootApp.BootScene), e.g. Title.
using System;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length > 0) Cute.BootApp.BootScene = args[0];
			Game.Boot();
			if (Game.Server != null) Console.WriteLine("servers: GAME_HOSTS=\"" + Game.Server.HostSetting + "\"");
			Console.WriteLine("ready: tree | click PATH | type PATH TEXT | press PATH | drag PATH | release [PATH] | hold X Y SECONDS | wait SECONDS | quit");
			string line;
			while ((line = Console.ReadLine()) != null) {
				line = line.Trim();
				if (line.Length == 0) continue;
				if (line == "quit") break;
				try {
					Console.WriteLine(Game.Command(line));
				} catch (Exception e) {
					Console.WriteLine("error: " + e.Message);
				}
			}
			Game.Shutdown();
			return 0;
		}
	}
}
