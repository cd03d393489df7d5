// The start: a console program that does the Unity player's part and no more. It starts the servers'
// stand-in (unless GAME_HOSTS names other servers), fills the engine's scene table, loads _Boot and
// runs the player loop, reading the commands `tree`, `click PATH`, `type PATH TEXT`, `press`/`drag PATH`, `release [PATH]`, `wait SECONDS`, `quit`.
using System;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Game.Boot();
			Console.WriteLine("ready: tree | click PATH | type PATH TEXT | press PATH | drag PATH | release [PATH] | wait SECONDS | quit");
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
