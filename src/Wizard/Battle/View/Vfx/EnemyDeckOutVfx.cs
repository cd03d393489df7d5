/*
 * Plays the opponent's deck-out. The last child of the enemy card holder, taken when the vfx is
 * constructed, flies out and turns red. Then the deck-out effect hits the enemy class with a
 * camera shake. If the holder is empty, only the effect and shake are registered.
 */
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
	public class EnemyDeckOutVfx : SequentialVfxPlayer
	{
		private BattleEnemy _battleEnemy;

		private BattleMgrBase _battleMgr;

		public EnemyDeckOutVfx(BattleEnemy battleEnemy, BattleMgrBase battleMgr)
		{
			_battleEnemy = battleEnemy;
			_battleMgr = battleMgr;
			GameObject card = null;
			if (_battleMgr.m_ECardHolder.transform.childCount > 0)
			{
				card = _battleMgr.m_ECardHolder.transform.GetChild(_battleMgr.m_ECardHolder.transform.childCount - 1).gameObject;
			}
			if (card != null)
			{
				Register(SequentialVfxPlayer.Create(InstantVfx.Create(delegate
				{
					GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_CMN_CLASS_DECKOUT_1);
					// The card is reparented to the battle container and set to layer 31 with all
					// its children, then drawn forward to local (180, -100, -500) over one second.
					card.transform.parent = _battleMgr.m_BtlContainer.transform;
					MotionUtils.SetLayerAll(card.gameObject, 31);
					iTween.MoveTo(card.gameObject, iTween.Hash("position", new Vector3(180f, -100f, -500f), "time", 1f, "islocal", true, "easetype", iTween.EaseType.easeInOutExpo));
					iTween.RotateTo(card.gameObject, iTween.Hash("rotation", new Vector3(-10f, 0f, 0f), "time", 1f, "islocal", true, "easetype", iTween.EaseType.easeInOutExpo));
				}), WaitVfx.Create(1f), InstantVfx.Create(delegate
				{
					// On the second leg, the card flies out to (550, -100, -150) over half a
					// second, turning 40 degrees on z while tinting red; it is then hidden.
					iTween.MoveTo(card.gameObject, iTween.Hash("position", new Vector3(550f, -100f, -150f), "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeInExpo));
					iTween.RotateTo(card.gameObject, iTween.Hash("rotation", new Vector3(-10f, 0f, 40f), "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeInExpo));
					TweenColor.Begin(card.gameObject, 0.5f, Color.red);
				}), WaitVfx.Create(0.5f), InstantVfx.Create(delegate
				{
					card.SetActive(false);
				})));
			}
			Register(SequentialVfxPlayer.Create(InstantVfx.Create(delegate
			{
				GameObject gameObject = GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_CLASS_DECKOUT_1, _battleEnemy.Class.transform.position, null).GetGameObjIns();
				// The effect is spawned at the enemy class position and rotated -40 degrees on z.
				gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -40f));
			}), WaitVfx.Create(0.1f), battleEnemy.m_BattleCamera.ShakeCamera(Vector3.one * 0.2f, 0.5f), WaitVfx.Create(0.5f), battleEnemy.m_BattleCamera.ShakeComplete()));
		}
	}
}
