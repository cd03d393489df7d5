// The card filter of the card list and the deck editor: opens the filter settings (DeckDisplaySettings), applies them on
// OK (OnValidate) and turns the applied settings into the card manager's filter parameter.
using System;
using UnityEngine;

public class FilterController : MonoBehaviour
{
	[SerializeField]
	DeckDisplaySettings m_settings;	// 絞り込み設定の画面
	[SerializeField]
	UIButton m_okButton;
	[SerializeField]
	UIButton m_cancelButton;

	// Called when new settings are applied.
	public event Action OnValidate;

	void Start()
	{
		m_settings.ShowAllClass = true;
		m_settings.gameObject.SetActive(false);
		UIEventListener.Get(m_okButton.gameObject).onClick = g =>
		{
			m_settings.save();
			m_settings.gameObject.SetActive(false);
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
			if (OnValidate != null) OnValidate();
		};
		UIEventListener.Get(m_cancelButton.gameObject).onClick = g =>
		{
			m_settings.gameObject.SetActive(false);
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_CANCEL);
		};
	}

	// Opens the settings with the applied values.
	public void Show()
	{
		m_settings.reload();
		m_settings.gameObject.SetActive(true);
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_COMMON_BUTTON);
	}

	// Back to every card of every class.
	public void Reset()
	{
		DeckDisplaySettings.reset();
		DeckDisplaySettings.SetAllClass();
		m_settings.reload();
	}

	// The applied settings over the given parameter (cost, class, type and rarity masks).
	public UIBase_CardManager.FilterParameter GetFilterParameter(UIBase_CardManager.FilterParameter filter)
	{
		filter.Cost = m_settings.CurrentCost >> 1;
		filter.Class = m_settings.CurrentClass;
		filter.Type = (m_settings.Unit ? 1 : 0) + ((m_settings.Spell ? 1 : 0) << 1) + ((m_settings.Setting ? 1 : 0) << 2);
		filter.Rarity = (m_settings.Bronze ? 1 : 0) + ((m_settings.Silver ? 1 : 0) << 1) + ((m_settings.Gold ? 1 : 0) << 2) + ((m_settings.Legend ? 1 : 0) << 3);
		return filter;
	}
}
