/*
 * Menu component whose only reference is its grid object.
 */
using UnityEngine;

namespace Wizard.UI.Ranking
{
	public class Menu : MonoBehaviour
	{
	  [SerializeField] public GameObject _obj_grid; // グリッドオブジェクト
	}
}
