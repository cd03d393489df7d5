// The scene table, part: the home page's menus: the gift box (UI/Mail) and the other menu's dialogs.
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
	public static partial class SceneTable
	{
		static void RegisterMenus()
		{
			// The gift box: a scroll view with the row template (message, reward, date; receive button; time left), receive-all and history.
			Runtime.RegisterPrefab("UI/Mail", O("Mail", "Mail").With(
				O("_scrollView", "UIScrollView", "UIPanel").With(O("_mailItem", "NguiObjs", "MailStatus", "TimeLeftUpdate").With(
					O("Message", "UILabel"), O("Reward", "UILabel"), O("Date", "UILabel"), Button("ReceiveButton").With(O("Label", "UILabel")))
					.Do(go => Objs(go, null, null, new[] { "Message", "Reward", "Date" }, new[] { "ReceiveButton" }))),
				Button("_receiveAllButton").With(O("Label", "UILabel")), Button("_historyButton").With(O("_historyLabel", "UILabel")))
				.Do(go => {
					Point(go, "Mail", "_mailItem", go.transform.Find("_scrollView/_mailItem").gameObject);
					Point(go, "Mail", "_historyLabel", go.transform.Find("_historyButton/_historyLabel").gameObject);
				}));
		}
	}
}
