/*
 * Stages the player's played card before it resolves. AddCardToViewVfx builds a sequence that
 * first stops the card's tweens, resets its rotation and plays a card-set effect. It then either
 * spins the card into focus and flags it as queued to be played, or starts a coroutine that moves
 * it into the play queue. The overridden properties give the base class the player's side: the
 * left screen corners, their aspect-based offsets and a negative rotation.
 */
using UnityEngine;
using Wizard.Battle.View;

public class PlayerPlayQueueView : PlayQueueViewBase
{
	public PlayerPlayQueueView(BattleCamera battleCamera)
		: base(battleCamera) {}

	protected override bool IsCardPlayedInstantly(bool forceCardIntoPlayQueue)
	{
		// The player's card plays at once only when the base rule allows it and the vfx manager
		// reports that no vfx is running; otherwise the card goes to the queue.
		return base.IsCardPlayedInstantly(forceCardIntoPlayQueue) && BattleMgrBase.GetIns().VfxMgr.IsEnd;
	}

	public override VfxBase AddCardToViewVfx(BattleCardView playedCardView, bool forceCardIntoPlayQueue)
	{
		var playerSequential = Wizard.Battle.View.Vfx.SequentialVfxPlayer.Create();
		playerSequential.Register<Wizard.Battle.View.Vfx.InstantVfx>(Wizard.Battle.View.Vfx.InstantVfx.Create(() => {
			iTween.Stop(playedCardView.GameObject);
			playedCardView.Transform.rotation = Quaternion.Euler(Global.CARD_BATTLE_ROTATION);
			GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_CARD_SET_1, playedCardView.Transform.position, playedCardView.Transform.rotation);
		}));

		// The branch is chosen when the sequence is built, not when it plays, so a vfx that starts
		// in between does not change the choice.
		if (IsCardPlayedInstantly(forceCardIntoPlayQueue))
		{
			playerSequential.Register(new Wizard.Battle.View.Vfx.PlayerSummonCardFocusVfx(playedCardView, RotationAmount, 0.5f));
			playerSequential.Register<Wizard.Battle.View.Vfx.InstantVfx>(Wizard.Battle.View.Vfx.InstantVfx.Create(() => {
				playedCardView.isCardQueuedToBePlayed = true;
			}));
		}
		else
		{
			playerSequential.Register<Wizard.Battle.View.Vfx.InstantVfx>(Wizard.Battle.View.Vfx.InstantVfx.Create(() => {
				// The coroutine runs on the shared BattleCoroutine object, outside this sequence.
				BattleCoroutine.GetInstance().StartCoroutine(MoveCardIntoQueue(playedCardView));
			}));
		}
		return playerSequential;
	}

	protected override BattlePlayerBase BattlePlayerBase
	{
		get { return BattleMgrBase.GetIns().BattlePlayer; }
	}

	protected override float RotationAmount
	{
		get { return -360f; }
	}

	protected override Vector3 ScreenTopCornerPosition
	{
		get { return new Vector3(0, Screen.height, 1.35f); }
	}

	protected override Vector3 ScreenBottomCornerPosition
	{
		get { return new Vector3(0, 0, 1.55f); }
	}

	protected override Vector3 GetScreenTopCornerOffset(float aspectRatio)
	{
		// If the aspect multiplier is 1 and the inverse multiplier is 0, the offset is (220, -200,
		// 0). With 0 and 1 it is (220, -50, 0).
		return new Vector3(220f, -200f * CalculateAspectRatioMultiplier(aspectRatio) - 50f * CalculateInverseAspectRatioMultiplier(aspectRatio), 0f);
	}

	protected override Vector3 GetScreenBottomCornerOffset(float aspectRatio)
	{
		return new Vector3(140f, 50f * CalculateInverseAspectRatioMultiplier(aspectRatio) + 50f * CalculateAspectRatioMultiplier(aspectRatio), 0f);
	}
}
