/*
 * On Start, gives the NGUI widget on this object its own copy of the material when that material
 * is named SelectiveToneEffectMarker, so later edits stay on this widget. Objects with no widget
 * or no material are left alone.
 */
using UnityEngine;

public class SelectiveToneMarker : MonoBehaviour {
	private UIWidget	m_MarkingObject	= null;	// ポストエフェクト用にマーキングするオブジェクト
	[SerializeField]
	private int			MarkingRef		= 1;	// ステンシルの値
	private Material	m_CopiedMaterial	= null;

	// Use this for initialization
	void Start () 
	{
		m_MarkingObject = gameObject.GetComponent<UIWidget>();
		if(null == m_MarkingObject || null == m_MarkingObject.material) {
			return;	// チェック
		}

		// 初期化時にマテリアルは個別にする
		Material material = m_MarkingObject.material;
		if(material.name == "SelectiveToneEffectMarker") {
			Material setMaterial = new Material(material);
			m_MarkingObject.material = setMaterial;
			m_CopiedMaterial = setMaterial;
		}
	}

	void OnDestroy ()
	{
		if(null != m_CopiedMaterial) {
			Destroy(m_CopiedMaterial);
		}
	}
}
