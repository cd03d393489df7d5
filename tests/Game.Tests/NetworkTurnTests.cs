using System;
using System.Linq;
using UnityEngine.StandIn;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	public class NetworkTurnTests : GameTest
	{
		readonly ITestOutputHelper output;
		public NetworkTurnTests(ITestOutputHelper o) { output = o; }

		[Fact]
		public void Scratch()
		{
			var b = NetworkBattleTests.StartFreeBattle();
			var mgr = (NetworkBattleMgr)BattleMgrBase.GetIns();
			var log = new System.Collections.Generic.List<string>();
			var h = Runtime.LogHandler;
			Runtime.LogHandler = (m, s, t) => { h(m, s, t); log.Add(t + ": " + m); };
			b.Close();
			var user = Player.Game.Server.Db.Get(Wizard.PlayerStaticData.UserViewerID);
			bool res = Runtime.RunUntil(() => user.Stat("battle_win") == 1, 150f);
			output.WriteLine("result " + res + " " + mgr.GetState());
			for (int i = 0; i < 8; i++) { Runtime.Run(5f); output.WriteLine(string.Join("\n", Player.Game.Tree().Split('\n').Where(l => l.Contains("Result") || l.Contains("MyPage") || l.Contains("Btn")))); output.WriteLine("----" + Home.Exceptions.Count); }
			output.WriteLine(string.Join("\n", Home.Exceptions));
			output.WriteLine(string.Join("\n", log.Where(l => !l.Contains("SendMessage  has no"))));
		}
	}
}
