/*
 * Shows first-time help pages for one TipsType. CreateTips loads the tips CSV asynchronously.
 * _CsvLoadEnd keeps the rows of that type and loads their images and prefabs, then
 * _ResourceLoadEnd shows page 0. Each click moves to the next page. After the last page, the panel
 * fades out, the type's bit is set in the saved FIRST_TIPS value, and the object destroys itself.
 * OnDestroy releases every loaded asset and turns the back key back on; the back key stays
 * disabled from CreateTips until then.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Cute;

namespace Wizard
{
	public class FirstTips : MonoBehaviour
	{
		private const float TWEEN_ALPHA_TIME = 0.5f;
		private const string TIPS_CSV_NAME = "firsttips";

		[SerializeField]
		private UITexture m_ImageTex;
		[SerializeField]
		private UILabel m_WindowLabel;
		[SerializeField]
		private GameObject m_NextTextMarkObject;
		[SerializeField]
		private GameObject m_MaskObject;
		[SerializeField]
		private TweenAlpha m_TweenAlpha;


		private ArrayList m_Csv;
		private List<string[]> m_TipsData;
		private TipsType m_TipsType;
		private int m_PageNo;
		private int m_PageMaxNo;
		private GameObject m_TipsPrefab;
		/// <summary>
		/// Set when closing starts, so clicks during the fade-out do nothing.
		/// </summary>
		private bool m_DestoryFlg=false;

		/// <summary>
		/// Records every loaded path, the CSV included, so OnDestroy can release them as one group.
		/// </summary>
		private List<string> m_AssetFileList = new List<string>();

		private Cute.ResourcesManager.AssetLoadPathType m_AssetType = ResourcesManager.AssetLoadPathType.FirstTips;

		/// <summary>
		/// The saved value is a decimal integer with bit n for TipsType n; for example, "5" marks
		/// Deck and TwoPick as seen, while CardCreate still returns true. A non-numeric saved value
		/// makes int.Parse throw.
		/// </summary>
		public static bool IsFirstTipsOpen(TipsType in_TipsType)
		{
			int TipsFlag = int.Parse (PlayerPrefsWrapper.GetValue (PlayerPrefsWrapper.FIRST_TIPS));
			// Shift binds tighter than &, so this tests TipsFlag & (1 << type).
			if ((TipsFlag & 1 << (int)in_TipsType) != 0) {
				return false;
			}
			return true;
		}

		public void CreateTips(TipsType in_TipsType)
		{
			//チュートリアル中はバックキー禁止
			GameMgr.InputMgrIns().isBackKeyEnable = false;
			// The tween stays off until assets are loaded, so the panel does not fade in before
			// its content is ready.
			m_TweenAlpha.enabled = false;
			m_AssetFileList.Clear();
			m_TipsType = in_TipsType;
			var assetlist = new List<string>();
			// CSVの検索
			var csv = Cute.Toolbox.ResourcesManager.GetAssetTypePath(TIPS_CSV_NAME, Cute.ResourcesManager.AssetLoadPathType.Master);
			assetlist.Add(csv);
			m_AssetFileList.Add(csv);

			// The load coroutine runs on UIManager, so it does not depend on this component's
			// coroutines.
			UIManager.GetInstance().StartCoroutine(Cute.Toolbox.ResourcesManager.LoadAssetGroupAsync(assetlist, _CsvLoadEnd));
		}
	
		protected void _CsvLoadEnd()
		{
			// CSVの読み込み
			var csv = Cute.Toolbox.ResourcesManager.GetAssetTypePath("etc/firsttips", ResourcesManager.AssetLoadPathType.Master, true);
			TextAsset csvAsset = Cute.Toolbox.ResourcesManager.LoadObject<TextAsset>(csv); 
			m_Csv = Cute.Utility.ConvertCSV(csvAsset.text);

			m_TipsData = new List<string[]>();
			foreach(ArrayList arraylist in m_Csv) {
				string[] arraydata = (string[])arraylist.ToArray(typeof(string));
				// 種類が一致し.
				if (int.Parse(arraydata[(int)Csv.TipsType]) == (int)m_TipsType) {
					m_TipsData.Add(arraydata);
				}
			}

			m_PageMaxNo = m_TipsData.Count;

			List<string> assetlist = new List<string>();

			// 読み込みリストの作成
			foreach(string[] array in m_TipsData)
			{
				if(array[(int)Csv.ImageName] != string.Empty)
				{
					var imgTextureName = Cute.Toolbox.ResourcesManager.GetAssetTypePath(array[(int)Csv.ImageName], m_AssetType);
					// An image or prefab used on several pages is loaded and recorded only once.
					if (!assetlist.Contains(imgTextureName)) {
						assetlist.Add(imgTextureName);
						m_AssetFileList.Add(imgTextureName);
					}
				}

				if(array[(int)Csv.PrefabName] != string.Empty)
				{
					var prefabName = Cute.Toolbox.ResourcesManager.GetAssetTypePath(array[(int)Csv.PrefabName], m_AssetType);
					if (!assetlist.Contains(prefabName)) {
						assetlist.Add(prefabName);
						m_AssetFileList.Add(prefabName);
					}

				}
			}

			UIManager.GetInstance().StartCoroutine(Cute.Toolbox.ResourcesManager.LoadAssetGroupAsync(assetlist, _ResourceLoadEnd));
		}

		protected void _ResourceLoadEnd()
		{
			m_TweenAlpha.enabled = true;
			_PageSet(0);
		}
		

		/// <summary>
		/// With three pages, the first click shows page 1, the second shows page 2, and the third
		/// makes m_PageNo 3, which equals the maximum and starts closing.
		/// </summary>
		public void TipsClickCallBack()
		{
			if (!m_DestoryFlg) {
				m_PageNo++;
				if (m_PageMaxNo > m_PageNo) {
					GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_FEED_TEXT);
					_PageSet (m_PageNo);
				} else if (m_PageNo == m_PageMaxNo) {
					GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_CANCEL);
					m_TweenAlpha.PlayReverse ();
					m_DestoryFlg = true;
					StartCoroutine (Destroy());
				}
			}
		}


		protected void _PageSet(int in_PageNo)
		{
			m_PageNo = in_PageNo;
			// システムテキスト取得
			SystemText systemText = Data.SystemText;
			m_WindowLabel.text = Global.GetConvertWrapText(m_WindowLabel, systemText.Get(m_TipsData[m_PageNo][(int)Csv.TextId]));

			// The next-page mark shows on every page, the last one included, whenever there is
			// more than one page.
			if(m_PageMaxNo != 1)
			{
				m_NextTextMarkObject.SetActive(true);
			}
			else
			{
				m_NextTextMarkObject.SetActive(false);
			}

			// マスク表示・非表示
			if("1" == m_TipsData[m_PageNo][(int)Csv.Mask])
			{
				m_MaskObject.SetActive(true);
			}
			else
			{
				m_MaskObject.SetActive(false);
			}

			// 画像の表示.
			var imgName = m_TipsData[m_PageNo][(int)Csv.ImageName];
			// A page with an empty image column keeps the texture of the previous page.
			if(imgName != string.Empty)
			{	
				var texturePath = Cute.Toolbox.ResourcesManager.GetAssetTypePath(imgName, m_AssetType, true);

				Texture tex = Cute.Toolbox.ResourcesManager.LoadObject<Texture>(texturePath);
				m_ImageTex.mainTexture = tex;
			}

			// プレハブの表示
			var prefabName = m_TipsData[m_PageNo][(int)Csv.PrefabName];
			// The instance is parented under the image texture with zero position and unit scale;
			// an empty prefab column removes an instance left by an earlier page.
			if(m_TipsData[m_PageNo][(int)Csv.PrefabName] != string.Empty)
			{
				var prefabPath = Cute.Toolbox.ResourcesManager.GetAssetTypePath(prefabName, m_AssetType, true);
				if(m_TipsPrefab != null)
				{
					Destroy(m_TipsPrefab);
				}

				m_TipsPrefab = Cute.Toolbox.ResourcesManager.LoadObject<GameObject>(prefabPath);
				m_TipsPrefab = Instantiate(m_TipsPrefab) as GameObject;
				m_TipsPrefab.transform.parent = m_ImageTex.gameObject.transform;
				m_TipsPrefab.transform.localPosition = Vector3.zero;
				m_TipsPrefab.transform.localScale = Vector3.one;
			}
			else if(m_TipsPrefab != null)
			{
				Destroy(m_TipsPrefab);
				m_TipsPrefab = null;
			}
		}


		/// <summary>
		/// Counts frame time up to 0.5 seconds to match the fade-out, then sets the bit, so TwoPick
		/// (2) ORs in 4. The call Destroy(gameObject) below resolves to Unity's Object.Destroy
		/// because it takes an argument.
		/// </summary>
		private IEnumerator Destroy()
		{
			// Alphaのフェードが完了する時間
			float time = 0;
			while(time < TWEEN_ALPHA_TIME)
			{
				time += Time.deltaTime;
				yield return null;
			}
			// 見終わったチュートリアルの情報を保存.
			int iFlag = int.Parse(PlayerPrefsWrapper.GetValue(PlayerPrefsWrapper.FIRST_TIPS));
			iFlag |= (1 << (int)m_TipsType);
			PlayerPrefsWrapper.SetValue(PlayerPrefsWrapper.FIRST_TIPS, iFlag.ToString());

			Destroy (gameObject);
		}

		protected void OnDestroy()
		{
			// Skipped when nothing was loaded.
			if (m_AssetFileList.Count != 0) {
				Cute.Toolbox.ResourcesManager.RemoveAssetGroup(m_AssetFileList);
			}

			GameMgr.InputMgrIns().isBackKeyEnable = true;
		}


		/// <summary>
		/// Each member's position is its bit in the saved value and its ID in the CSV, so
		/// reordering changes the meaning of saved progress.
		/// </summary>
		public enum TipsType
		{
			Deck,						// デッキ編成.
			CardCreate,					// カード作成.
			TwoPick,					// 2Pick.
			MyPage,						// マイページ.
			Battle,						// バトル.
			Card,						// カード一覧.
			VideoSharing,				// ムービーシェア.
		}

		/// <summary>
		/// Column indices of each CSV row.
		/// </summary>
		protected enum Csv
		{
			TipsType,					// チュートリアルの種類ID
			TextId,						// 表示するテキストID
			Mask,						// マスク処理を行うか
			PrefabName,					// プレハブファイル名
			ImageName					// 表示する画像名
		}
	}
}
