// Stand-in for unity-webview's WebViewObject component: there is no browser, so it holds the page URL, margins and
// visibility and the scripts it is asked to run, and logs them; no page runs, so the Init callback is only held.
// A page of the servers the host table points here is fetched (through WWW) and its text, without the markup, shows on a label ("Page") while the view is visible.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	Action<string> callback;
	bool transparent;
	string url;
	bool visibility;
	int left, top, right, bottom;
	readonly List<string> scripts = new List<string>();
	WWW page;
	UILabel label;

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
		page = UnityEngine.StandIn.HostMap.Map(url) != url ? new WWW(url) : null;
		Show("");
	}

	void Update()
	{
		if (page == null || !page.isDone) return;
		string html = Regex.Replace(page.error == null ? page.text : page.error, "<head>.*?</head>", "", RegexOptions.Singleline);
		page = null;
		Show(System.Net.WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(html, "</(h[1-6]|p|div|li)>|<br ?/?>", "\n"), "<[^>]*>", "")).Trim());
	}

	void Show(string text)
	{
		if (label == null) {
			label = new GameObject("Page").AddComponent<UILabel>();
			label.transform.parent = transform;
		}
		label.text = text;
		label.gameObject.SetActive(visibility && text.Length > 0);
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

	public void SetVisibility(bool v) { visibility = v; if (label != null) label.gameObject.SetActive(v && label.text.Length > 0); }
}
