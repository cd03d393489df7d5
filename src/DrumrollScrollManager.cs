/*
 * Drum-roll picker of banner images (card packs, sleeve and build-deck series): one DrumrollScrollItem per image in
 * a centring scroll list. A tapped item, or the one a drag comes to rest on, moves to the middle and becomes the
 * selection, reported by index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Wizard;

public class DrumrollScrollManager : MonoBehaviour
{
	[SerializeField] private UIGrid _grid;
	[SerializeField] private UICenterOnChild _centerOnChild;
	[SerializeField] private DrumrollScrollItem _itemTemplate;

	private readonly List<DrumrollScrollItem> _items = new List<DrumrollScrollItem>();
	private Action<int> _onSelect;
	private int _selectedIndex = -1;

	/// <summary>Builds the items, centres defaultIndex, then runs onCreated; later selections go to onSelect.</summary>
	public IEnumerator CreateDrumrollScroll_Coroutine(List<Texture> images, int defaultIndex, Action<int> onSelect, Action onCreated, List<bool> isNewList = null)
	{
		_onSelect = null;
		foreach (DrumrollScrollItem old in _items)
		{
			Destroy(old.gameObject);
		}
		_items.Clear();
		_itemTemplate.gameObject.SetActive(false);
		for (int i = 0; i < images.Count; i++)
		{
			DrumrollScrollItem item = NGUITools.AddChild(_grid.gameObject, _itemTemplate.gameObject).GetComponent<DrumrollScrollItem>();
			item.name = i.ToString();
			item.gameObject.SetActive(true);
			item.SetMainTexture(images[i]);
			item.SetActiveNewMark(isNewList != null && i < isNewList.Count && isNewList[i]);
			UIEventListener.Get(item.gameObject).onClick = go => _centerOnChild.CenterOn(go.transform);
			_items.Add(item);
		}
		_grid.Reposition();
		yield return null;

		_selectedIndex = _items.Count == 0 ? -1 : Mathf.Clamp(defaultIndex, 0, _items.Count - 1);
		_centerOnChild.onFinished = OnCentered;
		if (_selectedIndex >= 0)
		{
			_centerOnChild.CenterOn(_items[_selectedIndex].transform);
		}
		_onSelect = onSelect;
		if (onCreated != null)
		{
			onCreated();
		}
	}

	private void OnCentered()
	{
		GameObject centered = _centerOnChild.centeredObject;
		int index = _items.FindIndex(x => x.gameObject == centered);
		if (index < 0 || index == _selectedIndex)
		{
			return;
		}
		_selectedIndex = index;
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_SWITCH_MENU);
		if (_onSelect != null)
		{
			_onSelect(index);
		}
	}
}
