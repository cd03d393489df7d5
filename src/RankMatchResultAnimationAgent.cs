/*
 * Plays the rank-match result sequence as one coroutine. RunUI parks the result panels off-screen
 * at offsets from BattleResultNewControl.DefaultPosDict and pops the win, lose or draw title. It
 * then slides the panels back and runs, in order, class experience, the promotion series, rank
 * experience and bonus, and rank changes. Each stage either waits a fixed WaitForSeconds or polls
 * a flag on the control (isRewardWait, isRunUIStop) that the started stage is expected to clear.
 * The control's isDraw, isPromoPrev and isPromoNow flags and the PlayerStaticData counters decide
 * which stages run.
 */
using UnityEngine;
using System.Collections;
using static Wizard.Data;

public class RankMatchResultAnimationAgent : ResultAnimationAgent
{
    /// <summary>
    /// Becomes true only when Finished runs as the last step of RunUI, and nothing here sets it
    /// back to false.
    /// </summary>
    public bool IsEnd { get; private set; }
    private void Finished()
    {
        this.IsEnd = true;
    }
	/// <summary>
	/// Must be driven as a coroutine. The fixed part before the panels slide in is 0.1 + 0.2 + 2.0
	/// + 0.2 + 1.0 = 3.5 s, plus any time the reward dialog stays open.
	/// </summary>
	public override IEnumerator RunUI(BattleResultNewControl battleResultControl, INextSceneSelector nextSceneSelector, bool isWin)
	{
		m_BattleCamera.m_CutInCamera.gameObject.SetActive(false);
		
		// Each panel starts displaced from its DefaultPosDict entry, for example ClassCharObj 1200
		// units right, so the later iTween.MoveTo calls to the same key slide it into place. Every
		// key used must be present, or the indexer throws KeyNotFoundException.
		battleResultControl.ClassCharObj.transform.localPosition = battleResultControl.DefaultPosDict["ClassCharObj"] + (Vector3.right * 1200);
		battleResultControl.ResultTitle.transform.localPosition = battleResultControl.DefaultPosDict["ResultTitle"] + (Vector3.up * 500);
		battleResultControl.ClassInfo.transform.localPosition = battleResultControl.DefaultPosDict["ClassInfo"] + (Vector3.left * 2000);
		battleResultControl.RankInfo.transform.localPosition = battleResultControl.DefaultPosDict["RankInfo"] + (Vector3.left * 2000);
		battleResultControl.ButtonGrid.transform.localPosition = battleResultControl.DefaultPosDict["ButtonGrid"] + (Vector3.down * 200);
		
		// These two are only parked here; RunUI never moves them back itself.
		battleResultControl.PromoTitle.transform.localPosition = battleResultControl.DefaultPosDict["PromoTitle"] + (Vector3.up * 500);
		battleResultControl.PromoPanel.transform.localPosition = battleResultControl.DefaultPosDict["PromoPanel"] + (Vector3.down * 600);

		int i = 0;
		// Mission log entries are hidden up front and RunUI does not show them again; an empty
		// list skips the loop.
		for(i = 0 ; i < battleResultControl.MissionLogList.Count ; i++)
		{
			battleResultControl.MissionLogList[i].gameObject.SetActive(false);
		}
		
		battleResultControl.ClassCharObj.gameObject.SetActive(true);
		battleResultControl.ResultTitle.gameObject.SetActive(true);
		battleResultControl.ClassInfo.gameObject.SetActive(true);
		battleResultControl.RankInfo.gameObject.SetActive(true);
		battleResultControl.ButtonGrid.gameObject.SetActive(true);
		battleResultControl.BgBtn.gameObject.SetActive(true);
		battleResultControl.DivPanel.SetActive(false);
		// The arcane rings start at 1% scale and fully transparent, so the later 2 s easeOutExpo
		// scale and 0.5 s fade grow them in.
		battleResultControl.ArcaneIn.transform.localScale = Vector3.one * 0.01f;
		battleResultControl.ArcaneOut.transform.localScale = Vector3.one * 0.01f;
		battleResultControl.ArcaneIn.alpha = 0;
		battleResultControl.ArcaneOut.alpha = 0;
		
		battleResultControl.ClassExpAddLabel.alpha = 0;
		battleResultControl.RankExpAddLabel.alpha = 0;
		battleResultControl.RankExpBonusTitle.alpha = 0;
		battleResultControl.RankExpBonusLabel.alpha = 0;
		battleResultControl.BlackBg.alpha = 0;
		battleResultControl.PromoRankIcon.alpha = 0;
		// Only the first label and the first sprite of ResultInfo are cleared, so each of those
		// arrays must hold at least one entry.
		battleResultControl.ResultInfo.labels[0].alpha = 0;
		battleResultControl.ResultInfo.sprites[0].alpha = 0;
		
		// Both gauges are set to zero before AddClassExp and AddRankExp animate them further down.
		battleResultControl.SetClassExp(0,false);
		battleResultControl.SetRankExp(0, false);
		
		// Records the class level before AddClassExp runs.
		battleResultControl.ClassLvPrev = battleResultControl.ClassLv;

		// A draw takes priority over isWin and shares the lose header sprite and the lose sounds.
		// Each branch starts its title at 10x scale and zero alpha so that it can shrink in.
		if(battleResultControl.isDraw)
		{
			battleResultControl.TitleWin.gameObject.SetActive(false);
			battleResultControl.TitleLose.gameObject.SetActive(false);
			battleResultControl.TitleDraw.gameObject.SetActive(true);
			battleResultControl.TitleDraw.transform.localScale = Vector3.one * 10;
			battleResultControl.TitleDraw.alpha = 0;
			// All three background colours carry alpha 0; the later TweenAlpha raises Bg to 0.75
			// over 0.5 s.
			battleResultControl.Bg.color = new Color32(0, 48, 16, 0);
			battleResultControl.ResultTitle.spriteName = "result_top_lose";
		}
		else if(isWin)
		{
			battleResultControl.TitleWin.transform.localScale = Vector3.one * 10;
			battleResultControl.TitleWin.gameObject.SetActive(true);
			battleResultControl.TitleLose.gameObject.SetActive(false);
			battleResultControl.TitleDraw.gameObject.SetActive(false);
			battleResultControl.TitleWin.alpha = 0;
			battleResultControl.Bg.color = new Color32(32, 24, 0, 0);
			battleResultControl.ResultTitle.spriteName = "result_top_win";
		}
		else
		{
			battleResultControl.TitleLose.transform.localScale = Vector3.one * 10;
			battleResultControl.TitleWin.gameObject.SetActive(false);
			battleResultControl.TitleLose.gameObject.SetActive(true);
			battleResultControl.TitleDraw.gameObject.SetActive(false);
			battleResultControl.TitleLose.alpha = 0;
			battleResultControl.Bg.color = new Color32(0, 24, 48, 0);
			battleResultControl.ResultTitle.spriteName = "result_top_lose";
		}
		
		battleResultControl.MainPanel.alpha = 1;
		

		yield return new WaitForSeconds(0.1f);
		
		if(battleResultControl.isDraw)
		{
			TweenAlpha.Begin(battleResultControl.TitleDraw.gameObject, 0.2f, 1);
			// The title shrinks from 10x to 1x in 0.2 s while it fades in, which matches the 0.2 s
			// wait that follows.
			iTween.ScaleTo(battleResultControl.TitleDraw.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeInQuad));
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_RESULT_YOULOSE);
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_JINGLE_LOSE);
		}
		else if(isWin)
		{
			TweenAlpha.Begin(battleResultControl.TitleWin.gameObject, 0.2f, 1);
			iTween.ScaleTo(battleResultControl.TitleWin.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeInQuad));
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_RESULT_YOUWIN);
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_JINGLE_WIN);
		}
		else
		{
			TweenAlpha.Begin(battleResultControl.TitleLose.gameObject, 0.2f, 1);
			iTween.ScaleTo(battleResultControl.TitleLose.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeInQuad));
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_RESULT_YOULOSE);
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_JINGLE_LOSE);
		}


		TweenAlpha.Begin(battleResultControl.Bg.gameObject, 0.5f, 0.75f);

		yield return new WaitForSeconds(0.2f);

		TweenAlpha.Begin(battleResultControl.ArcaneIn.gameObject, 0.5f, 1);
		TweenAlpha.Begin(battleResultControl.ArcaneOut.gameObject, 0.5f, 1);
		iTween.ScaleTo(battleResultControl.ArcaneIn.gameObject, iTween.Hash("scale", Vector3.one, "time", 2.0f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
		iTween.ScaleTo(battleResultControl.ArcaneOut.gameObject, iTween.Hash("scale", Vector3.one, "time", 2.0f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
		
		if(battleResultControl.isDraw)
		{
			GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_RESULT_TITLE_3, Vector3.zero, null);
			// The scale is snapped to exactly 1 before a slow linear growth to 1.1, and that 2 s
			// growth spans the 2 s wait below.
			battleResultControl.TitleDraw.transform.localScale = Vector3.one;
			iTween.ScaleTo(battleResultControl.TitleDraw.gameObject, iTween.Hash("scale", Vector3.one * 1.1f, "time", 2.0f, "islocal", true, "easetype", iTween.EaseType.linear));
		}
		else if(isWin)
		{
			GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_RESULT_TITLE_1, Vector3.zero, null);
			battleResultControl.TitleWin.transform.localScale = Vector3.one;
			iTween.ScaleTo(battleResultControl.TitleWin.gameObject, iTween.Hash("scale", Vector3.one * 1.1f, "time", 2.0f, "islocal", true, "easetype", iTween.EaseType.linear));
		}
		else
		{
			GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_RESULT_TITLE_2, Vector3.zero, null);
			battleResultControl.TitleLose.transform.localScale = Vector3.one;
			iTween.ScaleTo(battleResultControl.TitleLose.gameObject, iTween.Hash("scale", Vector3.one * 1.1f, "time", 2.0f, "islocal", true, "easetype", iTween.EaseType.linear));
		}

		// ShowSpecialResultInfo is started alongside this sequence and is not awaited, so it
		// overlaps the 2 s wait and whatever follows.
		if (battleResultControl.resultMsgWindowFlag)
		{
			StartCoroutine(
				battleResultControl.ShowSpecialResultInfo()
				);
		}

		yield return new WaitForSeconds(2.0f);

		if(battleResultControl.isDraw)
		{
			TweenAlpha.Begin(battleResultControl.TitleDraw.gameObject, 0.2f, 0);
			GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_RESULT_BACK_3, battleResultControl.AnchorBottom.transform.position, null);
		}
		else
		{
			// 報酬ダイアログを出すかどうか
			if (ShowRewardDialog(battleResultControl, false))
			{
				// When the dialog is shown, this holds one frame at a time until isRewardWait is
				// cleared; a draw never reaches this wait.
				while(battleResultControl.isRewardWait)
				{
					yield return null;
				}
			}

			if(isWin)
			{
				TweenAlpha.Begin(battleResultControl.TitleWin.gameObject, 0.2f, 0);
				// Only the win title grows to 3x as it fades; the lose title only fades.
				iTween.ScaleTo(battleResultControl.TitleWin.gameObject, iTween.Hash("scale", Vector3.one * 3, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeInQuad));
				GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_RESULT_BACK_1, battleResultControl.AnchorBottom.transform.position, null);
			}
			else
			{
				TweenAlpha.Begin(battleResultControl.TitleLose.gameObject, 0.2f, 0);
				GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_RESULT_BACK_2, battleResultControl.AnchorBottom.transform.position, null);
			}
		}
		
		yield return new WaitForSeconds(0.2f);
		
		// A draw counts as not winning, so it gets the lose loop BGM.
		if(isWin)
		{
			GameMgr.GetIns().GetSoundMgrIns().PlayBGM(Bgm.BGM_TYPE.SYS_WIN_LOOP);
		}
		else
		{
			GameMgr.GetIns().GetSoundMgrIns().PlayBGM(Bgm.BGM_TYPE.SYS_LOSE_LOOP);
		}
		
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_RESULT_WINDOW_APPER);
		// The panels return to their DefaultPosDict spots with staggered delays: title at 0 s,
		// character at 0.1 s, class info at 0.3 s and rank info at 0.4 s.
		iTween.MoveTo(battleResultControl.ClassCharObj.gameObject, iTween.Hash("position", battleResultControl.DefaultPosDict["ClassCharObj"], "time", 0.5f, "delay", 0.1f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
		iTween.MoveTo(battleResultControl.ResultTitle.gameObject, iTween.Hash("position", battleResultControl.DefaultPosDict["ResultTitle"], "time", 0.5f, "delay", 0.0f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
		iTween.MoveTo(battleResultControl.ClassInfo.gameObject, iTween.Hash("position", battleResultControl.DefaultPosDict["ClassInfo"], "time", 0.5f, "delay", 0.3f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
		
		// During a promotion series RankInfo stays parked off-screen. The promotion block below
		// slides it in only when the series ends.
		if (!battleResultControl.isPromoPrev)
		{
			iTween.MoveTo(battleResultControl.RankInfo.gameObject, iTween.Hash("position", battleResultControl.DefaultPosDict["RankInfo"], "time", 0.5f, "delay", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
		}
		
		yield return new WaitForSeconds(1.0f);

		if (isWin)
		{
			GameMgr.GetIns().GetSoundMgrIns().PlayVoice(Voice.TYPE.WIN, GameMgr.GetIns().GetDataMgrIns().GetSkinId());
		}
		
		// Class experience is animated only for a positive gain: five gauge sounds 0.1 s apart,
		// then a 0.5 s pause, 1 s in total.
		if(battleResultControl.ClassExpAdd > 0)
		{
			battleResultControl.AddClassExp();
			for(i = 0 ; i < 5 ; i++)
			{
				GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_RESULT_GAUGEUP);
				yield return new WaitForSeconds(0.1f);
			}
			
			yield return new WaitForSeconds(0.5f);
		}
		
		if(battleResultControl.isPromoPrev)
		{
			// ランクマッチ
			StartCoroutine(battleResultControl.RunMatchUI());
			yield return new WaitForSeconds(3.5f);
			
			// ランクマッチ昇格情報
			bool isEndPromo = false;
			// The list is indexed by the previous rank minus one, so rank 1 reads entry 0.
			// RankLvPrev must be between 1 and the list length, or the indexer throws.
			RankInfo matchInfo = Wizard.Data.Load.data.rank_info_list[battleResultControl.RankLvPrev-1];
			// Wins are checked before losses, so if both thresholds are met the tier-up runs. For
			// example, with necessary_win 2 and 2 promotion wins, RunTierUp starts.
			if (Wizard.PlayerStaticData.UserPromotionWinCount >= matchInfo.necessary_win)
			{
				isEndPromo = true;
				StartCoroutine(battleResultControl.RunTierUp());
				// The flag is raised after StartCoroutine, which runs RunTierUp up to its first
				// yield. The started routine has to clear the flag after that point, or this loop
				// never exits.
				battleResultControl.isRunUIStop = true;
				while(battleResultControl.isRunUIStop)
				{
					yield return null;
				}

				yield return new WaitForSeconds(0.5f);
			}
			else if (Wizard.PlayerStaticData.UserPromotionLoseCount >= matchInfo.reset_lose)
			{
				isEndPromo = true;
				StartCoroutine(battleResultControl.RunFailed());
				// The failed stage is not polled; it gets a fixed 3 s.
				yield return new WaitForSeconds(3.0f);
			}
			
			// Once the series has ended either way, the promotion match count is zeroed and
			// RankInfo, which has been held off-screen until now, slides in.
			if (isEndPromo)
			{
				// ランクマッチ進行回数
				Wizard.PlayerStaticData.UserPromotionMatchCount = 0;
				iTween.MoveTo(battleResultControl.RankInfo.gameObject, iTween.Hash("position", battleResultControl.DefaultPosDict["RankInfo"], "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
				yield return new WaitForSeconds(0.5f);
			}
		}
		
		// Rank experience is skipped only when the player was in a series before this match and
		// still is. Entering a series, leaving one, or having none still shows it.
		if (!battleResultControl.isPromoPrev || !battleResultControl.isPromoNow)
		{
			// ボーナスなし
			if(battleResultControl.RankExpAdd != 0)
			{
				// The guard above is != 0, so a negative rank change is animated too, unlike class
				// experience, which needs a positive value.
				battleResultControl.AddRankExp();
				for(i = 0 ; i < 5 ; i++)
				{
					GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_RESULT_GAUGEUP);
					yield return new WaitForSeconds(0.1f);
				}
				
				yield return new WaitForSeconds(0.5f);
			}
			
			// ボーナスあり
			if(battleResultControl.RankExpBonus > 0)
			{
				battleResultControl.RankExpBonusTitle.alpha = 1f;
				battleResultControl.RankExpBonusLabel.alpha = 1f;
				// The count label shows WinCount, and the bonus label shows the bonus with a
				// leading plus, for example "+30".
				battleResultControl.RankExpBonusCount.text = battleResultControl.WinCount.ToString();
				battleResultControl.RankExpBonusLabel.text = "+" + battleResultControl.RankExpBonus;
				// The bonus title starts 100 units left of its default spot and slides back over
				// 0.5 s before AddRankExpBonus fills the gauge.
				battleResultControl.RankExpBonusTitle.transform.localPosition = battleResultControl.DefaultPosDict["RankExpBonusTitle"] + (Vector3.left * 100);
				
				iTween.MoveTo(battleResultControl.RankExpBonusTitle.gameObject, iTween.Hash("position", battleResultControl.DefaultPosDict["RankExpBonusTitle"], "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
				yield return new WaitForSeconds(0.5f);
				
				battleResultControl.AddRankExpBonus();
				for(i = 0 ; i < 5 ; i++)
				{
					GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_RESULT_GAUGEUP);
					yield return new WaitForSeconds(0.1f);
				}
				yield return new WaitForSeconds(0.5f);
			}
		}
		
		if(!battleResultControl.isPromoPrev && !battleResultControl.isPromoNow)
		{
			// Rank changes are checked only outside any series, by comparing UserRank with
			// RankLvPrev. Equal ranks skip both stages.
			if(Wizard.PlayerStaticData.UserRank > battleResultControl.RankLvPrev)
			{
				StartCoroutine(battleResultControl.RunRankUp());
				battleResultControl.isRunUIStop = true;
				while(battleResultControl.isRunUIStop)
				{
					yield return null;
				}
				yield return new WaitForSeconds(0.5f);
			}	
			else if(Wizard.PlayerStaticData.UserRank < battleResultControl.RankLvPrev)
			{
				StartCoroutine(battleResultControl.RunRankDown());
				battleResultControl.isRunUIStop = true;
				while(battleResultControl.isRunUIStop)
				{
					yield return null;
				}
				yield return new WaitForSeconds(0.5f);
			}
		}
		
		// Entering a series in this match plays RunMatch with a fixed 3 s wait instead of polling
		// a flag.
		if(!battleResultControl.isPromoPrev && battleResultControl.isPromoNow)
		{
			// ランクマッチ
			StartCoroutine(battleResultControl.RunMatch());
			yield return new WaitForSeconds(3.0f);
		}
		
		// The next-scene selector appears only after every stage above has finished, and IsEnd
		// flips last.
		nextSceneSelector.Show();
		battleResultControl.PrepareAchievementLog();

        Finished();
	}
}
