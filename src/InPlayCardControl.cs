// Lays out the cards on one side of the field: evenly spaced slots centred on the in-play grid.
using System.Collections.Generic;
using UnityEngine;
using Wizard.Battle.View;

public class InPlayCardControl
{
	public const int MaxInPlayCount = 5;
	private const float SlotSpacing = 1.2f;

	public readonly GameObject Root;

	public InPlayCardControl(GameObject root)
	{
		Root = root;
	}

	// Local position of slot index when count cards stand on the field.
	public Vector3 GetSlotLocalPosition(int index, int count)
	{
		return new Vector3((index - (count - 1) * 0.5f) * SlotSpacing, 0f, 0f);
	}

	public Vector3 ToGlobal(Vector3 localPosition)
	{
		return (Root != null) ? Root.transform.TransformPoint(localPosition) : localPosition;
	}

	public void RearrangePlayerInplay(float rearrangeTime, List<BattleCardView> views)
	{
		for (int i = 0; i < views.Count; i++)
		{
			var obj = views[i].GameObject;
			if (obj == null)
			{
				continue;
			}
			Vector3 target = GetSlotLocalPosition(i, views.Count);
			if (rearrangeTime <= 0f)
			{
				obj.transform.localPosition = target;
			}
			else
			{
				iTween.MoveTo(obj, iTween.Hash("position", target, "time", rearrangeTime, "islocal", true));
			}
		}
	}
}
