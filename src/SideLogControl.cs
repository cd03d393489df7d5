// Stands for one side's battle log strip beside the field: the skill/card log entries shown as children of this object.
using UnityEngine;

public class SideLogControl : MonoBehaviour
{
	public bool IsPlayer;

	public void AddLog(GameObject logObj)
	{
		logObj.transform.parent = transform;
	}

	public void RemoveAllLog()
	{
		for (int i = transform.childCount - 1; i >= 0; i--)
		{
			Destroy(transform.GetChild(i).gameObject);
		}
	}
}
