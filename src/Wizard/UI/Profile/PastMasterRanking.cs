/*
 * Shows the earlier seasons of the master point history in a scrolling dialog. Awake hides the
 * item template, and Create sets its headline texts. Init clones the template once per history
 * entry after the first. Open moves this object into a dialog, or shows a notice when there is no
 * earlier season.
 */
using UnityEngine;
using System.Collections.Generic;
using Wizard.Scripts.Network.Data.TableData.MonthlyRanking;

namespace Wizard.UI.Profile {
	public class PastMasterRanking : MonoBehaviour {
		[SerializeField] private PastMasterRankingItem _partsItem;		// 項目のパーツ
		[SerializeField] private UIScrollView _scrollView;				// シーズン毎の記録リストを表示するスクロールビュー


		private void Awake(){
			// The template stays inactive; only the clones made in Init are shown.
			_partsItem.gameObject.SetActive(false);
		}

		/// <summary> メソッド群初期化処理 </summary>
		public void Create(){
			// 表記テキスト
			SystemText systemText = Data.SystemText;
			// Texts set here are copied into every clone, so Create must run before Init.
			_partsItem.SetHeadlineMasterPointLabel(systemText.Get("Profile_0020"));					// マスターポイント
			_partsItem.SetHeadlineMasterRankingLabel(systemText.Get("Profile_0019"));				// あなたの全国順位
			_partsItem.SetDuringAggregateLabel(systemText.Get("Profile_0023"));						// 集計中
		}

		/// <summary> 初期化処理 </summary>
		public void Init(){
			List<MyMasterRanking> masterRankings = Data.MyMasterPointHistories.rankingHistories;
			// Starts at 1 because entry 0 is the current season, which MasterMenu shows.
			for(int i=1 ; i < masterRankings.Count ; i++){
				MyMasterRanking masterRanking = masterRankings[i];
				bool isCalculated = masterRanking.isCalculated;

				PastMasterRankingItem partsItem = NGUITools.AddChild(_scrollView.gameObject , _partsItem.gameObject).GetComponent<PastMasterRankingItem>();
				partsItem.gameObject.SetActive(true);

				partsItem.SetSeasonNameLabel(Data.Master.MasterRankingSeasonTextDic[masterRanking.periodId]);
				partsItem.SetSeasonTermLabel(ConvertTime.ToLocal(masterRanking.beginTime , masterRanking.endTime , ConvertTime.FORMAT.TIME_DATE_LONG));
				partsItem.SetMasterPointLabel(masterRanking.score.ToString());
				// A rank of 0 or less shows a dash instead of a number.
				partsItem.SetMasterRankingLabel(masterRanking.rank > 0 ? masterRanking.rank.ToString() : "- ");
				partsItem.SetCalculated(isCalculated);
			}
		}


		/// <summary> 過去の記録ダイアログを開く </summary>
		public void Open(){
			// 過去のシーズンの記録が1つ以上あるとき
			if(Data.MyMasterPointHistories.rankingHistories.Count > 1){
				// The transform is saved before the dialog takes this object and is restored in
				// OnClose, so the list can be opened again from its original place.
				TransformBackup backup = new TransformBackup();
				backup.Save(this.transform);

				// 戻るボタン付きダイアログ生成
				SystemText systemText = Data.SystemText;
				DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
				dialog.SetSize(DialogBase.Size.M);
				dialog.SetTitleLabel(systemText.Get("Profile_0021"));
				dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
				dialog.AddVScrollBar(_scrollView);
				dialog.OnClose = () =>{
					backup.Restore(this.transform);
					this.gameObject.SetActive(false);
				};
				dialog.SetObj(this.gameObject , this.transform.localPosition);
				this.gameObject.SetActive(true);

				// scrollView をUIGridしてからリセットしないと意図しないスクロール位置になる
				_scrollView.GetComponent<UIGrid>().Reposition();
				_scrollView.ResetPosition();
			}
			else{
				// With one history entry or none, only a notice dialog is shown.
				UIManager.GetInstance().CreateConfirmationDialog(Data.SystemText.Get("Profile_0025"));
			}
		}
	}
}
