/*
 * Stages the opponent's played card. AddCardToViewVfx builds a sequence that always plays the
 * enemy focus vfx first. It then either flags the card as queued to be played or starts a
 * coroutine that moves it into the play queue. The properties mirror the player's view onto the
 * right screen edge, with negated x offsets and a positive rotation.
 */
using UnityEngine;
using Wizard.Battle.View;

public class EnemyPlayQueueView : PlayQueueViewBase
{
	public EnemyPlayQueueView(BattleCamera battleCamera)
		: base(battleCamera) {}

	public override VfxBase AddCardToViewVfx(BattleCardView playedCardView, bool forceCardIntoPlayQueue)
	{
		var enemySequential = Wizard.Battle.View.Vfx.SequentialVfxPlayer.Create();
		enemySequential.Register(new Wizard.Battle.View.Vfx.EnemySummonCardFocusVfx(playedCardView));
		// This uses the base rule unchanged, so unlike the player's side it does not wait for
		// other vfx to end. The choice is fixed when the sequence is built.
		if (IsCardPlayedInstantly(forceCardIntoPlayQueue))
		{
			enemySequential.Register<Wizard.Battle.View.Vfx.InstantVfx>(Wizard.Battle.View.Vfx.InstantVfx.Create(() => {
				playedCardView.isCardQueuedToBePlayed = true;
			}));
		}
		else
		{
			enemySequential.Register<Wizard.Battle.View.Vfx.InstantVfx>(Wizard.Battle.View.Vfx.InstantVfx.Create(() => {
				BattleCoroutine.GetInstance().StartCoroutine(MoveCardIntoQueue(playedCardView));
			}));
		}
		return enemySequential;
	}

	protected override BattlePlayerBase BattlePlayerBase
	{
		get { return BattleMgrBase.GetIns().BattleEnemy; }
	}

	protected override float RotationAmount
	{
		get { return 360f; }
	}

	protected override Vector3 ScreenTopCornerPosition
	{
		get { return new Vector3(Screen.width, Screen.height, 1.35f); }
	}

	protected override Vector3 ScreenBottomCornerPosition
	{
		get { return new Vector3(Screen.width, 0, 1.55f); }
	}

	protected override Vector3 GetScreenTopCornerOffset(float aspectRatio)
	{
		return new Vector3(-220f, -200f * CalculateAspectRatioMultiplier(aspectRatio) - 50f * CalculateInverseAspectRatioMultiplier(aspectRatio), 0f);
	}

	protected override Vector3 GetScreenBottomCornerOffset(float aspectRatio)
	{
		return new Vector3(-140f, 50f * CalculateInverseAspectRatioMultiplier(aspectRatio) + 50f * CalculateAspectRatioMultiplier(aspectRatio), 0f);
	}

}
