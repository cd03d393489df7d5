/*
 * Builds a horizontally scrolling banner carousel, with one page per texture and a matching row of
 * dot indicators, and advances it automatically every three seconds. Start clones the page and dot
 * templates. Once the my-page scene value exceeds 1, Update ticks the timer through nextTexture
 * and then reads the centered page's name back as an index. updateTexture stores that index,
 * restarts the timer and fills only the matching dot, so a manual swipe also postpones the next
 * automatic advance.
 */
using System.Collections.Generic;
using UnityEngine;

public class MyPageBanner : MonoBehaviour
{
	[SerializeField]
	private Texture2D[] bannerTextureOriginal;

	[SerializeField]
	private UIScrollView scView;

	[SerializeField]
	private UICenterOnChild centerObj;

	[SerializeField]
	private NguiObjs scOriginal;

	private List<NguiObjs> scObjs;

	[SerializeField]
	private UISprite anaOriginal;

	[SerializeField]
	private GameObject anaBase;

	private UISprite[] anaClones;

	private int nowIndex;

	private float timer;

	private Vector3 touchBasePoint;

	private const float ScrollSize = 330f;

	private void Start()
	{
		this.scObjs = new List<NguiObjs>();
		this.scOriginal.gameObject.SetActive(false);
		this.anaClones = new UISprite[this.bannerTextureOriginal.Length];
		float spacing = 15f;
		// halfWidth centers the dot row on anaBase. With 5 textures it is 2 * 15 = 30, so the dots
		// sit at x = -30, -15, 0, 15 and 30.
		float halfWidth = (float)(this.bannerTextureOriginal.Length - 1) / 2f * spacing;
		for (int i = 0; i < this.bannerTextureOriginal.Length; i++)
		{
			this.anaClones[i] = (UISprite)Object.Instantiate(this.anaOriginal);
			this.anaClones[i].transform.parent = this.anaBase.transform;
			this.anaClones[i].transform.localPosition = new Vector3((float)i * spacing - halfWidth, 0f, 0f);
			this.anaClones[i].transform.localScale = new Vector3(1f, 1f, 1f);
			this.anaClones[i].spriteName = "icon_radio_scroll_circle_empty";
			this.anaClones[i].name = string.Empty + i;
			NguiObjs nguiObjs = (NguiObjs)Object.Instantiate(this.scOriginal);
			nguiObjs.gameObject.SetActive(true);
			// Update parses this name back into the page index, so page names must stay plain
			// integers.
			nguiObjs.name = string.Empty + i;
			nguiObjs.transform.parent = this.centerObj.transform;
			nguiObjs.transform.localScale = new Vector3(1f, 1f, 1f);
			nguiObjs.transform.localPosition = new Vector3(ScrollSize * (float)i, -30f, 0f);
			nguiObjs.textures[0].mainTexture = this.bannerTextureOriginal[i];
			nguiObjs.buttons[0].onClick.Clear();
			nguiObjs.buttons[0].onClick.Add(new EventDelegate(delegate
			{
				VideoHostingUtil.CheckPublishingAndExecWebView(UIManager.WebViewType.HELP, null);
			}));
			this.scObjs.Add(nguiObjs);
		}
		this.anaOriginal.gameObject.SetActive(false);
		// Starting at -1 lets updateTexture(0) get past its equality check, so the first dot is
		// filled.
		this.nowIndex = -1;
		this.updateTexture(0);
		this.scView.ResetPosition();
	}

	private void Update()
	{
		if (MyPageUINew.GetInstance().getScene() <= 1)
		{
			return;
		}
		int newIndex = 0;
		this.nextTexture();
		if (this.scView.centerOnChild != null)
		{
			GameObject centeredObject = this.scView.centerOnChild.centeredObject;
			newIndex = int.Parse(centeredObject.name);
		}
		this.updateTexture(newIndex);
	}

	private bool nextTexture()
	{
		this.timer += Time.deltaTime;
		if (this.timer >= 3f)
		{
			this.timer = 0f;
			// After the last page the carousel wraps: it centers on page 0 and resets the scroll
			// view instead of moving to nowIndex + 1.
			if (this.nowIndex >= this.bannerTextureOriginal.Length - 1)
			{
				this.centerObj.CenterOn(this.scObjs[0].transform);
				this.scView.ResetPosition();
				return true;
			}
			this.centerObj.CenterOn(this.scObjs[this.nowIndex + 1].transform);
		}
		return false;
	}

	private void updateTexture(int newIndex)
	{
		if (this.nowIndex == newIndex)
		{
			return;
		}
		this.nowIndex = newIndex;
		this.timer = 0f;
		for (int i = 0; i < this.bannerTextureOriginal.Length; i++)
		{
			if (i == this.nowIndex)
			{
				this.anaClones[i].spriteName = "icon_radio_scroll_circle";
			}
			else
			{
				this.anaClones[i].spriteName = "icon_radio_scroll_circle_empty";
			}
		}
	}
}
