/*
 * The cost curve of a deck: one bar per play point cost (the last bar also takes every higher cost), each as tall
 * as its share of the fullest cost, with the card count on a label above it.
 */
using UnityEngine;
using Wizard;

public class CostCurveUI : MonoBehaviour
{
	[SerializeField] private UIWidget[] _bars;        // bar i: cost i (index 0 = cost 0)
	[SerializeField] private UILabel[] _countLabels;
	[SerializeField] private int _barMaxHeight = 120;
	[SerializeField] private int _barMinHeight = 2;

	private int[] _counts;

	/// <summary>Recounts the whole deck.</summary>
	public void Refresh(int[] cardIds)
	{
		_counts = new int[_bars.Length];
		foreach (int cardId in cardIds)
		{
			CountUp(cardId);
		}
		Apply();
	}

	/// <summary>One more card (a 2Pick pick); isRemove takes one away instead.</summary>
	public void Add(int cardId, bool isRemove)
	{
		if (_counts == null)
		{
			_counts = new int[_bars.Length];
		}
		CountUp(cardId, isRemove ? -1 : 1);
		Apply();
	}

	private void CountUp(int cardId, int add = 1)
	{
		int cost = CardMaster.GetInstance().GetCardParameterFromId(cardId).Cost;
		int index = Mathf.Clamp(cost, 0, _counts.Length - 1);
		_counts[index] = Mathf.Max(0, _counts[index] + add);
	}

	private void Apply()
	{
		int max = 1;
		foreach (int count in _counts)
		{
			max = Mathf.Max(max, count);
		}
		for (int i = 0; i < _bars.Length; i++)
		{
			_bars[i].height = Mathf.Max(_barMinHeight, Mathf.RoundToInt((float)_barMaxHeight * _counts[i] / max));
			if (i < _countLabels.Length)
			{
				_countLabels[i].text = _counts[i].ToString();
			}
		}
	}
}
