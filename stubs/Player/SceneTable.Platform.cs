// The scene table's platform parts: movie players, screen and quality objects, analytics, the debug menu's prefabs and scenes.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
	public static partial class SceneTable
	{
		/// <summary>MovieManager's players: one child for each of its PlayerIds.</summary>
		static ObjectSpec[] MoviePlayers()
		{
			return Enum.GetNames(T("Cute.MovieManager+PlayerId")).Select(n => O(n, "Cute.CriMoviePlayer")).ToArray();
		}

		static void RegisterPlatform()
		{
			// The debug menu's scene jumps and debug boots: scenes whose contents no code reads.
			foreach (string scene in new[] { "Battle", "CardList", "ServerTest", "DebugCommand", "BrowserTest", "NodeTest", "PaymentTest" }) {
				Runtime.RegisterScene(scene, O(scene));
			}
		}
	}
}
