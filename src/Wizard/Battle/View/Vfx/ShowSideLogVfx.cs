// Adds a log line (skill or card name) to the side log of the card's owner; with a time it is removed again after that long.
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
	public class ShowSideLogVfx : VfxBase
	{
		private readonly BattleCardBase _card;
		private readonly string _text;
		private readonly float _time;
		private readonly bool _isEvolve;

		public ShowSideLogVfx(BattleCardBase card, string text, float time, bool isEvolve)
		{
			_card = card;
			_text = text;
			_time = time;
			_isEvolve = isEvolve;
		}

		public override void Play()
		{
			var sideLog = GetSideLog(_card);
			if (sideLog != null && !string.IsNullOrEmpty(_text))
			{
				var logObj = new GameObject(_isEvolve ? "SideLogEvolve" : "SideLog");
				logObj.AddComponent<UILabel>().text = _text;
				sideLog.AddLog(logObj);
				if (_time > 0f)
				{
					Object.Destroy(logObj, _time);
				}
			}
			IsEnd = true;
		}

		public static SideLogControl GetSideLog(BattleCardBase card)
		{
			var battleMgr = BattleMgrBase.GetIns();
			if (battleMgr == null || card == null)
			{
				return null;
			}
			return card.IsPlayer ? battleMgr.m_PSideLogControl : battleMgr.m_ESideLogControl;
		}
	}
}
