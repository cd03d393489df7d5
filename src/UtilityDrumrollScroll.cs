/*
 * Drum-roll picker of texts (used by DrumrollDialog): one label per text in a centring scroll list. A tapped label,
 * or the one a drag comes to rest on, moves to the middle and becomes the selection, reported by index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UtilityDrumrollScroll : MonoBehaviour
{
	[SerializeField] private UIGrid _grid;
	[SerializeField] private UICenterOnChild _centerOnChild;
	[SerializeField] private UILabel _itemTemplate;

	private readonly List<UILabel> _items = new List<UILabel>();
	private Action<int> _onSelect;
	private int _selectedIndex = -1;

	/// <summary>Builds the labels, centres defaultIndex, then runs onCreated; later selections go to onSelect.</summary>
	public IEnumerator CreateDrumrollScroll_Coroutine(List<string> texts, int defaultIndex, Action<int> onSelect, Action onCreated)
	{
		_onSelect = null;
		foreach (UILabel old in _items)
		{
			Destroy(old.gameObject);
		}
		_items.Clear();
		_itemTemplate.gameObject.SetActive(false);
		for (int i = 0; i < texts.Count; i++)
		{
			UILabel item = NGUITools.AddChild(_grid.gameObject, _itemTemplate.gameObject).GetComponent<UILabel>();
			item.name = i.ToString();
			item.gameObject.SetActive(true);
			item.text = texts[i];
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
		if (_onSelect != null)
		{
			_onSelect(index);
		}
	}
}
