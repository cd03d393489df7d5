// Stand-in for NGUI's UIRoot: the UI's top object; scales itself so activeHeight UI units span the screen height.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }

	public Scaling scalingStyle = Scaling.Constrained;
	public int manualWidth = 1280;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;
	public bool fitWidth = true;
	public bool fitHeight = true;

	public int activeHeight
	{
		get
		{
			// ConstrainedOnMobiles always counts as Constrained here, while NGUI's UIRoot treats
			// it as Flexible off mobile platforms.
			if (scalingStyle == Scaling.Flexible) return Mathf.Clamp(Screen.height, minimumHeight, maximumHeight);
			float screenAspect = Screen.height > 0 ? (float)Screen.width / Screen.height : (float)manualWidth / manualHeight;
			float designAspect = (float)manualWidth / manualHeight;
			if (fitWidth && fitHeight && screenAspect < designAspect) return Mathf.RoundToInt(manualWidth / screenAspect);
			if (fitWidth && !fitHeight) return Mathf.RoundToInt(manualWidth / screenAspect);
			return manualHeight;
		}
	}

	protected virtual void Start() { UpdateScale(); }
	protected virtual void Update() { UpdateScale(); }

	void UpdateScale()
	{
		int h = activeHeight;
		if (h <= 0) return;
		float s = 2f / h;
		Vector3 ls = transform.localScale;
		if (Mathf.Abs(ls.x - s) > 1e-6f || Mathf.Abs(ls.y - s) > 1e-6f || Mathf.Abs(ls.z - s) > 1e-6f) transform.localScale = new Vector3(s, s, s);
	}
}
