// Stand-in servers as a program of their own: starts them, prints the host table line a Player
// takes (GAME_HOSTS=...) and runs until standard input closes or "quit" is read.
using System;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int i = Array.IndexOf(args, "--data");
			var s = Server.Start(i >= 0 && i + 1 < args.Length ? args[i + 1] : null);
			Console.WriteLine("GAME_HOSTS=" + s.HostSetting);
			string line;
			while ((line = Console.ReadLine()) != null && line.Trim() != "quit") { }
			s.Stop();
			return 0;
		}
	}
}
