/*
 * Special login bonus: the background name, title, rewards and current index come from the special
 * login bonus data. The next reward is always shown except when the index wraps, because there is
 * never a next lap. Initialize also fills a period label from the start and end dates and hides
 * its sprite. ShowPeriod then animates that sprite in along the same path and timing as the title.
 */
namespace Wizard.UI.LoginBonus
{
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
	using Wizard.Scripts.Network.Data.TaskData.Arena;

	public class Special : Base
	{
		[SerializeField] protected 	UILabel						_label_period;
		[SerializeField] protected 	UISprite					_sprite_period;
		

		private SpecialData GetData()
		{
			return Data.Load.data._specialLoginBonusData;
		}


		protected override string GetBackgroundName()
		{
			return GetData().BgImageName;
		}

		protected override string GetTitle()
		{
			return GetData().Title;
		}

		protected override List<Wizard.Scripts.Network.Data.TaskData.Arena.Reward> GetRewardList()
		{
			return GetData().RewardList;
		}

		protected override int GetThisTimeRewardIndex()
		{
			return GetData().ThisTimeRewardIndex;
		}

		protected override bool IsExistNextTimeReward()
		{
			return true;
		}

		/// <summary>
		/// Always false, so after the last reward Base shows no next reward and the stamps are not
		/// cleared.
		/// </summary>
		protected override bool IsExistNextLap()
		{
			return false;
		}


		public override void Initialize( LoginBonusUI mainScript )
		{
			InitializeCommon( mainScript );

			// The start and end dates are converted to local time with the long date format, then
			// inserted into the LoginBonus_0003 text.
			_label_period.text = Data.SystemText.Get( "LoginBonus_0003",
				ConvertTime.ToLocal( GetData().StartDate,
									GetData().EndDate,
									ConvertTime.FORMAT.TIME_DATE_LONG ) );
			_sprite_period.alpha = 0.0f;
		}

		/// <summary>
		/// This uses the title's motion: from 100 units above to 10 above over TIME_0 (0.3 s) while
		/// fading in, then to rest over TIME_1 (0.7 s).
		/// </summary>
		protected override IEnumerator ShowPeriod()
		{
			Vector3 pos = _sprite_period.transform.localPosition;
			_sprite_period.transform.localPosition = pos + Vector3.up * 100.0f;
			TweenAlpha.Begin( _sprite_period.gameObject, TIME_0, 1.0f );
			iTween.MoveTo( _sprite_period.gameObject, iTween.Hash( "y", ( pos.y + 10.0f ), "time", TIME_0, "islocal", true, "easetype", iTween.EaseType.easeOutQuad ) );

			yield return new WaitForSeconds( TIME_0 );

			_sprite_period.transform.localPosition = pos + Vector3.up * 10.0f;
			iTween.MoveTo( _sprite_period.gameObject, iTween.Hash( "y", pos.y, "time", TIME_1, "islocal", true, "easetype", iTween.EaseType.easeOutQuad ) );
		}
	}
}
