// Stand-in for unity-webview's WebViewObject component: there is no browser, so it holds the page URL, margins and
// visibility and the scripts it is asked to run, and logs them; no page runs, so the Init callback is only held.
using System;
using System.Collections.Generic;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	Action<string> callback;
	bool transparent;
	string url;
	bool visibility;
	int left, top, right, bottom;
	readonly List<string> scripts = new List<string>();

	public void Init(Action<string> cb = null, bool transparent = false)
	{
		callback = cb;
		this.transparent = transparent;
	}

	public void LoadURL(string url)
	{
		this.url = url;
		scripts.Clear();
		Debug.Log("WebViewObject: load " + url);
	}

	public void EvaluateJS(string js)
	{
		scripts.Add(js);
		Debug.Log("WebViewObject: run script on " + url);
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		this.left = left; this.top = top; this.right = right; this.bottom = bottom;
	}

	public void SetVisibility(bool v) { visibility = v; }
}
