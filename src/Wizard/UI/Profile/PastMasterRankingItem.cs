/*
 * Holds the labels of one past-season row. PastMasterRanking fills their text through the setters,
 * and SetCalculated chooses which labels are visible.
 */
using UnityEngine;

namespace Wizard.UI.Profile {
	public class PastMasterRankingItem : MonoBehaviour {
		[SerializeField] private UILabel _label_seasonName;				// シーズンの名前
		[SerializeField] private UILabel _label_seasonTerm;				// シーズン期間

		/// <summary>
		/// The headline labels are set once on the template and carried into each clone.
		/// </summary>
		[SerializeField] private UILabel _label_headline_masterPoint;	// マスターポイントの見出し
		[SerializeField] private UILabel _label_masterPoint;			// 獲得したマスターポイント

		[SerializeField] private UILabel _label_headline_masterRanking;	// あなたの全国順位の見出し
		[SerializeField] private UILabel _label_masterRanking;			// あなたの全国順位

		[SerializeField] private UILabel _label_duringAggregate;		// M.PとMランクが確定されていないとき表示する


		/// <summary> シーズンの名前を表すラベルに文字をセットする </summary>
		public void SetSeasonNameLabel(string text){
			_label_seasonName.text = text;
		}

		/// <summary> シーズン期間を表すラベルに文字をセットする </summary>
		public void SetSeasonTermLabel(string text){
			_label_seasonTerm.text = text;
		}

		/// <summary> マスターポイントのタイトルを表すラベル文字をセットする </summary>
		public void SetHeadlineMasterPointLabel(string text){
			_label_headline_masterPoint.text = text;
		}

		/// <summary> マスターポイントラベルに文字をセットする </summary>
		public void SetMasterPointLabel(string text){
			_label_masterPoint.text = text;
		}

		/// <summary> あなたの全国順位のタイトルを表すラベルに文字をセットする </summary>
		public void SetHeadlineMasterRankingLabel(string text){
			_label_headline_masterRanking.text = text;
		}

		/// <summary> あなたの全国順位ラベルに文字をセットする </summary>
		public void SetMasterRankingLabel(string text){
			_label_masterRanking.text = text;
		}

		/// <summary> 集計中ラベルに文字をセットする </summary>
		public void SetDuringAggregateLabel(string text){
			_label_duringAggregate.text = text;
		}

		/// <summary> 集計がされているか </summary>
		public void SetCalculated(bool isCalculated){
			// When calculated, both headlines and values are shown and the aggregating label is
			// hidden; when not, the reverse. The point and rank texts set earlier stay unchanged
			// while hidden.
			_label_headline_masterPoint.gameObject.SetActive(isCalculated);
			_label_masterPoint.gameObject.SetActive(isCalculated);
			_label_headline_masterRanking.gameObject.SetActive(isCalculated);
			_label_masterRanking.gameObject.SetActive(isCalculated);
			_label_duringAggregate.gameObject.SetActive( ! isCalculated);
		}
	}
}
