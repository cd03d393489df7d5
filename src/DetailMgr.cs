// Stands for the holder of the battle's card-detail panel: the panel control and its normal, field and skill pages.
using UnityEngine;

public class DetailMgr
{
	public GameObject m_DetailNormal;
	public GameObject m_DetailField;
	public GameObject m_DetailSkill;
	public DetailPanelControl m_DetailPanelControl;

	// Takes the pages from the panel object's children of the same names (created when the prefab lacks them).
	public DetailMgr(GameObject detailPanel)
	{
		m_DetailPanelControl = detailPanel.GetComponent<DetailPanelControl>();
		m_DetailNormal = Page(detailPanel, "DetailNormal");
		m_DetailField = Page(detailPanel, "DetailField");
		m_DetailSkill = Page(detailPanel, "DetailSkill");
	}

	private static GameObject Page(GameObject panel, string name)
	{
		Transform child = panel.transform.FindChild(name);
		if (child != null)
		{
			return child.gameObject;
		}
		var page = new GameObject(name);
		page.transform.parent = panel.transform;
		page.SetActive(false);
		return page;
	}
}
