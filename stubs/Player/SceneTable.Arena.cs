// The scene table, part: the 2Pick arena: the entry panel on the home page's Arena menu (TwoPickIn) with its entry
// dialog (TwoPickInDialog, TwoPickBuyDialog), and the 2Pick view (UI/TwoPick: class choice, card picks, matching panel).
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
	public static partial class SceneTable
	{
		static void RegisterArena()
		{
			string[] pays = { "Ticket", "Rupy", "Crystal" };
			Template("TwoPickInDialog", "BuyDialogObject", O("TwoPickBuyDialog", "Wizard.TwoPickBuyDialog"));
			Template("TwoPickIn", "TwoPickInDialog", O("TwoPickInDialog", "TwoPickInDialog").With(pays.Select(p => O(p + "Button", "UIButton", "UnityEngine.BoxCollider", "TweenColor")).ToArray())
				.Do(go => {
					Prefabs(go, "TwoPickInDialog");
					var d = go.GetComponent(T("TwoPickInDialog"));
					foreach (string p in pays) Calls(go.transform.Find(p + "Button").gameObject, d, p + "InButtonCallBack");
				}));
			Template("TwoPickIn", "RewardDialogObject", O("TwoPickRewardDialog", "TwoPickRewardDialog"));
		}

		/// <summary>The Arena menu's second panel: the 2Pick entry (TwoPickIn), inactive until the menu's card is clicked.</summary>
		static ObjectSpec ArenaBase()
		{
			var spec = O("Base", "NguiObjs", "TwoPickIn").With(Button("ButtonIn"), Button("ButtonResume"), Button("ButtonPresent")).Do(go => Prefabs(go, "TwoPickIn"));
			spec.Active = false;
			return spec;
		}
	}
}
