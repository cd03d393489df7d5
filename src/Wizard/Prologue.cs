/*
 * Plays the opening prologue. onFirstStart pushes the class character and name away from their
 * laid-out positions, loads their textures and voice data, and starts a typewriter caption two
 * seconds after loading. Background taps drive StateNum: in state 0 a tap finishes the typewriter;
 * state 1 is set when typing ends, and a tap then starts RunPrologue; in state 2 a tap stops
 * RunPrologue and jumps ahead. RunPrologue fades the caption, slides the character and name in,
 * plays voice, effect and sound, slides them out and calls GoToNextScene. GoToNextScene opens
 * either the scenario or the tutorial area select, depending on _nextScene.
 */
using UnityEngine;
using System.Collections;

namespace Wizard
{
	public class Prologue : UIBase
	{
		/// <summary>
		/// Cue sheet loaded in onFirstStart only when the class character is used. It is unloaded
		/// in onClose.
		/// </summary>
		private static readonly string CUESHEETNAME_PROLOGUE = "se_st_prologue";

		[SerializeField] private SpriteRenderer Bg;
		[SerializeField] private UIButton BgArea;
		[SerializeField] private ParticleSystem BgEffect;
		[SerializeField] private UILabel m_PrologueLabel;
		[SerializeField] private TypewriterEffect m_PrologueTypeWriter;
		[SerializeField] private UITexture ClassChar;
		[SerializeField] private UITexture ClassName;
		[SerializeField] private UISprite TapIcon;


		/// <summary>
		/// Starts at 0, so the first taps finish the typewriter.
		/// </summary>
		private int StateNum;
		/// <summary>
		/// A single enumerator made in onFirstStart. The same object is started on one tap and
		/// stopped on a later one.
		/// </summary>
		private IEnumerator _prologueCoroutine = null;
		/// <summary>
		/// Keyed by "ClassChar" and "ClassName". Holds the laid-out positions, and every tween
		/// target is an offset from them.
		/// </summary>
		private System.Collections.Generic.IDictionary<string, Vector3> defPosList = new System.Collections.Generic.Dictionary<string, Vector3>();

		/// <summary>
		/// Read by onFirstStart and RunPrologue, so it must be set before they run to take effect.
		/// </summary>
		private bool _isUseClassChar = true;

		//デフォルトは、魔道演習の説明に入る
		private UIManager.ViewScene _nextScene = UIManager.ViewScene.Scenario;


		public override void onFirstStart ()
		{
			_prologueCoroutine = RunPrologue();

			//初期位置
			defPosList["ClassChar"] = ClassChar.transform.localPosition;
			defPosList["ClassName"] = ClassName.transform.localPosition;
			// Start offsets are 1500 right for the character and (-250, -50) for the name.
			// RunPrologue moves them to +50 right and (-50, -10), and then back to these saved
			// positions.
			ClassChar.transform.localPosition = defPosList["ClassChar"] + Vector3.right * 1500f;
			ClassName.transform.localPosition = defPosList["ClassName"] + new Vector3(-250f, -50f, 0);

			ClassName.alpha = 0;
			m_PrologueLabel.alpha = 1f;
			// The background starts at half grey. RunPrologue tweens it to white when the
			// character appears.
			Bg.color = new Color ( 0.5f, 0.5f, 0.5f );
			// Kept inactive until StartPrologue enables it two seconds after loading.
			m_PrologueTypeWriter.gameObject.SetActive ( false );
			TapIcon.alpha = 0;
			TapIcon.gameObject.SetActive(false);

			// Stays empty when _isUseClassChar is false.
			var assets = new System.Collections.Generic.List<string>();
			if (_isUseClassChar)
			{
				// クラスキャラ絵URL取得
				string charaBaseURL = Cute.Toolbox.ResourcesManager.GetAssetTypePath(AreaSelectUI.SELECT_QUEST_CLASS_ID.ToString("00"), Cute.ResourcesManager.AssetLoadPathType.ClassCharaBase, false);
				assets.Add(charaBaseURL);

				// クラス名テクスチャURL取得
				string charaNameURL = Cute.Toolbox.ResourcesManager.GetAssetTypePath(DataMgr.GetNameTextureName(AreaSelectUI.SELECT_QUEST_CLASS_ID), Cute.ResourcesManager.AssetLoadPathType.ClassCharaName, false);
				assets.Add(charaNameURL);
				// The voice file name uses the two-digit class id, so id 3 gives
				// vo_char_select_03.acb.
				assets.Add(string.Format("v/vo_char_select_{0}.acb", AreaSelectUI.SELECT_QUEST_CLASS_ID.ToString("00")));
                
				// SE読み込み
				GameMgr.GetIns().GetSoundMgrIns().LoadSe(CUESHEETNAME_PROLOGUE);
			}


			StartCoroutine(Cute.Toolbox.ResourcesManager.LoadAssetGroupAsync(assets, () =>
				{
					// AssetBundleリストに追加（RemoveAssetBundle用）
					Cute.Toolbox.ResourcesManager.BattleListAssetPathList.AddRange(assets);
					if (_isUseClassChar)
					{
						ClassChar.mainTexture = Cute.Toolbox.ResourcesManager.LoadObject(Cute.Toolbox.ResourcesManager.GetAssetTypePath(AreaSelectUI.SELECT_QUEST_CLASS_ID.ToString("00"), Cute.ResourcesManager.AssetLoadPathType.ClassCharaBase, true), true) as Texture;
						ClassChar.material = null;
						ClassName.mainTexture = Cute.Toolbox.ResourcesManager.LoadObject(Cute.Toolbox.ResourcesManager.GetAssetTypePath(DataMgr.GetNameTextureName(AreaSelectUI.SELECT_QUEST_CLASS_ID), Cute.ResourcesManager.AssetLoadPathType.ClassCharaName, true), true) as Texture;
					}
					m_PrologueLabel.text = Data.SystemText.Get ( "Story_0021" );
					// EventDelegate.Set replaces whatever delegates the list already held, rather
					// than adding to them.
					EventDelegate.Set(m_PrologueTypeWriter.onFinished, OnFinishPrologue);
					EventDelegate.Set( BgArea.onClick, OnClickBgArea );
					BgEffect.gameObject.SetActive ( true );


					// 戦闘画面は読み込まないので、先に閉じておく
					UIManager.GetInstance().OnReadyViewScene(true);

					// The caption starts only after the assets have loaded and the scene has been
					// marked ready.
					StartCoroutine(StartPrologue());
				}, true));
		}


		protected override void onClose ()
		{
			// SE解放
			GameMgr.GetIns().GetSoundMgrIns().UnloadSe(CUESHEETNAME_PROLOGUE);
		}


		private IEnumerator StartPrologue()
		{
			yield return new WaitForSeconds(2f);
			m_PrologueTypeWriter.gameObject.SetActive(true);
		}


		private void OnFinishPrologue()
		{
			// State 1 makes the next background tap start the character animation.
			StateNum = 1;

			TapIcon.gameObject.SetActive ( true );
		}


		private IEnumerator RunPrologue()
		{
			// The caption fades out over one second before the character sequence begins.
			TweenAlpha.Begin(m_PrologueLabel.gameObject, 1f, 0f);
			yield return new WaitForSeconds(1f);

			if (_isUseClassChar)
			{
				//キャラ表示
				TweenColor.Begin( Bg.gameObject, 0.5f, Color.white );
				TweenAlpha.Begin( ClassName.gameObject, 0.5f, 1f );
				iTween.MoveTo( ClassChar.gameObject, iTween.Hash(
					"position", defPosList["ClassChar"] + Vector3.right * 50f,
					"time", 0.3f,
					"islocal", true,
					"easetype", iTween.EaseType.easeOutQuad ) );
				iTween.MoveTo( ClassName.gameObject, iTween.Hash(
					"position", defPosList["ClassName"] + new Vector3(-50f, -10f, 0f),
					"time", 0.3f,
					"islocal", true,
					"easetype", iTween.EaseType.easeOutQuad ) );

				GameMgr.GetIns().GetSoundMgrIns().PlaySe( Se.TYPE.SYS_PROLOGUE_CHAR_APPEAR );

				// This 0.3 second wait matches the slide-in tween time, so the voice plays as the
				// slide ends.
				yield return new WaitForSeconds(0.3f);

				//ボイス再生
				GameMgr.GetIns().GetSoundMgrIns().PlayVoice(Voice.TYPE.SELECT, AreaSelectUI.SELECT_QUEST_CLASS_ID);


				//エフェクト再生
				GameMgr.GetIns()
                    .GetEffectMgrIns()
                    .Start ( EffectMgr.EffectType.CMN_PROLOGUE_NAME_1, ClassName.transform.position, null );

				//持続
				iTween.MoveTo( ClassChar.gameObject, iTween.Hash(
					"position", defPosList["ClassChar"],
					"time", 3f,
					"islocal", true,
					"easetype", iTween.EaseType.linear ) );
				iTween.MoveTo( ClassName.gameObject, iTween.Hash
				              (
					              "position", defPosList["ClassName"],
					              "time", 3f,
					              "islocal", true,
					              "easetype", iTween.EaseType.linear
				              ) );

				GameMgr.GetIns().GetSoundMgrIns().PlaySe( Se.TYPE.SYS_PROLOGUE_CHAR_APPEAR_EFFECT );

				// Holds for the three-second drift back to the saved positions.
				yield return new WaitForSeconds( 3f );

				//消える
				iTween.MoveTo( ClassChar.gameObject, iTween.Hash(
					"position", defPosList["ClassChar"] + Vector3.left * 1000f,
					"time", 0.5f,
					"islocal", true,
					"easetype", iTween.EaseType.easeInExpo ) );
				iTween.MoveTo( ClassName.gameObject, iTween.Hash(
					"position", defPosList["ClassName"] + new Vector3(600f, 120f, 0f),
					"time", 0.5f,
					"islocal", true,
					"easetype", iTween.EaseType.easeInExpo ) );

				GameMgr.GetIns().GetSoundMgrIns().PlaySe( Se.TYPE.SYS_PROLOGUE_CHAR_LEAVE );
			}

			// Called right after the leave tweens start, without waiting for their 0.5 seconds to
			// finish.
			GoToNextScene();

			StateNum = 0;
		}


		private void OnClickBgArea()
		{
			// Taps in any state other than 0, 1 or 2 are ignored.
			switch( StateNum )
			{
			// テロップ表示中
			case 0:
				// Finishing the typewriter fires onFinished, which leads to OnFinishPrologue
				// setting state 1.
				m_PrologueTypeWriter.Finish();
				break;
			// 表示完了
			case 1:
				GameMgr.GetIns().GetSoundMgrIns().PlaySe( Se.TYPE.SYS_FEED_TEXT );

				TapIcon.alpha = 0;
				TapIcon.gameObject.SetActive(false);
				// Starts the stored enumerator made in onFirstStart.
				StartCoroutine ( _prologueCoroutine );

				StateNum = 2;

				break;

			// アニメーション終了
			case 2:
				// Stops the sequence wherever it has reached. Tweens it already began are not
				// stopped here.
				StopCoroutine ( _prologueCoroutine );
				
				GoToNextScene();

				StateNum = 0;
				break;
				
			default:
				return;
			}
		}

		/// <summary>
		/// Only Scenario and AreaSelect are handled. Any other _nextScene leaves the view
		/// unchanged. In both cases the current view is destroyed.
		/// </summary>
		private void GoToNextScene()
		{
			UIManager.ChangeViewSceneParam param = new UIManager.ChangeViewSceneParam();
			param.IsDestroy_CurrentView = true;

			if(_nextScene == UIManager.ViewScene.Scenario)
			{
				UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.Scenario, param);
			}
			else if(_nextScene == UIManager.ViewScene.AreaSelect)
			{

				// The mode is set before the scene change so the area select opens in Tutorial
				// mode.
				AreaSelectUI.AREASELECT_MODE = AreaSelectUI.AreaSelectMode.Tutorial;
				UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.AreaSelect, param);
			}
		}

		/// <summary>
		/// Only affects loading if called before onFirstStart.
		/// </summary>
		public void SetUseClassChar(bool isUse)
		{
			_isUseClassChar = isUse;
		}

		public bool GetUseClassChar()
		{
			return _isUseClassChar;
		}

		/// <summary>
		/// Read only in GoToNextScene.
		/// </summary>
		public void SetNextScene(UIManager.ViewScene nextScene)
		{
			_nextScene = nextScene;
		}

		public UIManager.ViewScene GetNextScene()
		{
			return _nextScene;
		}


	}

}
