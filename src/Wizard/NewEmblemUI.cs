/*
 * Shows a full-screen new-emblem announcement. CreateNewEmblem sets the label and loads the emblem
 * texture asynchronously; when the load finishes it starts PlayNewEmblem, which animates the
 * overlay in, holds it, animates it out and then calls CloseNewEmblem. A tap on the background
 * calls CloseNewEmblem at any point. CloseNewEmblem releases the loaded asset and destroys the
 * whole object, which also ends any coroutine still running on this component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Wizard {
	public class NewEmblemUI : MonoBehaviour {
		// ---------------------------------------------------------------------------------
		[SerializeField] UIPanel	MainPanel;
		[SerializeField] UISprite	BgSprite;
		[SerializeField] UIButton	BgArea;
		[SerializeField] UISprite	BarSprite;
		// ---------------------------------------------------------------------------------
		[SerializeField] UITexture	EmblemTexure;
		[SerializeField] UILabel	NewLabel;
		// ---------------------------------------------------------------------------------
		void Start () {
			// Only CreateNewEmblem sets emblemPath. If a caller invoked it before Start, Start
			// does nothing; otherwise it shows the master list entry at index 2.
			if (!string.IsNullOrEmpty(emblemPath)) return;
			MainPanel.alpha	= 0.0f;
			CreateNewEmblem(Wizard.Data.Master.EmblemList[2]);
		}

		string emblemPath;
		public void CreateNewEmblem(Emblem data){
			// The panel stays hidden until the texture has loaded and PlayNewEmblem makes it
			// visible.
			MainPanel.alpha	= 0.0f;
			
			// Cleared first, so calling this again does not stack close handlers.
			BgArea.onClick.Clear();
			BgArea.onClick.Add(new EventDelegate (delegate() {
				CloseNewEmblem();
			}));

			NewLabel.text	=Wizard.Data.SystemText.Get("Common_0142", new string[] { data.emblem_name });
			// テクスチャの読み込み
			emblemPath = Cute.Toolbox.ResourcesManager.GetAssetTypePath(data.emblem_id.ToString(), Cute.ResourcesManager.AssetLoadPathType.Emblem_256_256);
			StartCoroutine (Cute.Toolbox.ResourcesManager.LoadAssetAsync(emblemPath, delegate() {
				EmblemTexure.mainTexture = Cute.Toolbox.ResourcesManager.LoadObject<Texture>(Cute.Toolbox.ResourcesManager.GetAssetTypePath(data.emblem_id.ToString(), Cute.ResourcesManager.AssetLoadPathType.Emblem_256_256, true), true, false);
				
				StartCoroutine (PlayNewEmblem ());
			}));
		}

		/// <summary>
		/// The timeline is about 2.6 s. During the first 0.3 s the background fades to 0.75 alpha,
		/// the bar grows from flat, and the label slides from x 160 to 120 while fading in over 0.5
		/// s. At 0.3 s the emblem pops from 0.1 to full scale in 0.2 s with an effect. It then
		/// holds for 2 s, followed by 0.3 s of reverse tweens before the overlay closes.
		/// </summary>
		IEnumerator PlayNewEmblem(){
			// -------------------------------
			// 黒背景を
			BgSprite.alpha	= 0.0f;
			TweenAlpha.Begin(BgSprite.gameObject, 0.3f, 0.75f);
					// テキストのせり上がり
			BarSprite.transform.localScale = new Vector3(1,0.01f,1);
			iTween.ScaleTo(BarSprite.gameObject,iTween.Hash("scale",Vector3.one,"time",0.5f,"islocal",true,"easetype", iTween.EaseType.easeOutExpo));
			
			// テキストを出しておく
			NewLabel.alpha	= 0.0f;
			TweenAlpha.Begin(NewLabel.gameObject, 0.5f, 1.0f);
			NewLabel.transform.transform.localPosition	= Vector3.right * 160;
			iTween.MoveTo(NewLabel.gameObject, iTween.Hash("position",Vector3.right * 120.0f,"time",0.5f,"islocal",true,"easetype", iTween.EaseType.easeOutExpo));
			
			EmblemTexure.alpha		= 0.0f;
			
			
			// The panel is shown only after every child's starting state is set, so nothing
			// appears at its final pose first.
			MainPanel.alpha	= 1.0f;
			yield return new WaitForSeconds (0.3f);
			
			EmblemTexure.alpha		= 1.0f;
			EmblemTexure.transform.localScale	= Vector3.one * 0.1f;
			iTween.ScaleTo(EmblemTexure.gameObject, iTween.Hash("scale",Vector3.one,"time",0.2f,"islocal",true,"easetype", iTween.EaseType.easeOutExpo));		
			
			// エフェクト
			GameMgr.GetIns ().GetEffectMgrIns ().Start (EffectMgr.EffectType.CMN_EMBLEM_GET_1, EmblemTexure.transform.position);
			
			
			yield return new WaitForSeconds (2.0f);
			
			// 戻す
			TweenAlpha.Begin(BgSprite.gameObject, 0.3f, 0);
			iTween.ScaleTo(BarSprite.gameObject,iTween.Hash("scale",new Vector3(1,0.01f,1),"time",0.3f,"islocal",true,"easetype", iTween.EaseType.easeOutExpo));
			TweenAlpha.Begin(NewLabel.gameObject, 0.3f, 0.0f);
			iTween.MoveTo(NewLabel.gameObject, iTween.Hash("position",Vector3.right * 80.0f,"time",0.3f,"islocal",true,"easetype", iTween.EaseType.easeOutExpo));
			TweenAlpha.Begin(EmblemTexure.gameObject, 0.3f, 0.0f);
			iTween.ScaleTo(EmblemTexure.gameObject, iTween.Hash("scale",Vector3.one * 0.9f,"time",0.3f,"islocal",true,"easetype", iTween.EaseType.easeOutQuad));		
			
			yield return new WaitForSeconds (0.3f);
			
			CloseNewEmblem();
		}

		private void CloseNewEmblem() {
			Cute.Toolbox.ResourcesManager.RemoveAsset(emblemPath);
			GameObject.Destroy(this.gameObject);
		}
	}
}
