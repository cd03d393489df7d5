// One row of the ranking list: plate, place, player name, score and unit, the player's emblem, degree, country
// and rank icon, and the mark shown on the player's own row.
using UnityEngine;

namespace Wizard.UI.Ranking
{
	public class RankingItem : MonoBehaviour
	{
		[SerializeField] public GameObject _obj_youMarkSprite;   // own row mark
		[SerializeField] public UISprite _sprite_base;           // plate (top three have their own)
		[SerializeField] public UILabel _label_order;            // place below the top three
		[SerializeField] public UILabel _label_playerName;
		[SerializeField] public UILabel _label_winNum;           // score
		[SerializeField] public UILabel _label_winNumUnit;       // score unit
		[SerializeField] public UITexture _tex_emblem;
		[SerializeField] public UITexture _tex_degree;
		[SerializeField] public UITexture _tex_country;
		[SerializeField] public UITexture _tex_rankIcon;
	}
}
