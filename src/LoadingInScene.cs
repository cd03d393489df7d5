/*
 * Drives a loading overlay. FadeIn fades the panel in and, unless the black background is skipped,
 * fills a text panel (a random card in battle mode, otherwise a random tip) before showing the
 * background; it also starts a looping animation of the loading label. FadeOut fades everything
 * out and schedules HideObj half a second later, which stops that animation, frees the generated
 * mask and loaded asset group, and deactivates the object. The coroutine handle, mask texture and
 * asset path list carry over between one FadeIn/FadeOut cycle and the next.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class LoadingInScene : MonoBehaviour
{
    /// <summary>
    /// Inclusive bounds of the tip numbers; the pick adds 1 to the maximum because Random.Range
    /// with ints excludes its upper bound.
    /// </summary>
    private const int LOADING_TIPS_INDEX_MIN = 1;
    private const int LOADING_TIPS_INDEX_MAX = 36;

    [SerializeField]
    private UILabel LoadingLabel;			//ロード中を表すラベル
	[SerializeField]
    private UIAnchor Anchor;				//左下に表示するラベルの親
	[SerializeField]
    private LoadingBase Progress;			//インジケータ(円)
	[SerializeField]
    private bool Matching = false;			//マッチング中
	[SerializeField]
    private bool Battle = false;			//戦闘の読み込み
	[SerializeField]
    private bool ShowProgress = false;		//インジケータを表示中
	[SerializeField]
	private NguiObjs LoadingTextObj;		
	[SerializeField]
	private bool notText;
    [SerializeField]
    private UITexture BGTexture;


    //ロード中の[.]の数
    private int DotCnt = 0;

	/// <summary>
	/// Handle of the running LoadingTextAnimation; null means none is running, which lets FadeIn
	/// start only one and HideObj stop it.
	/// </summary>
	Coroutine coroutine;
    /// <summary>
    /// Generated for each shown card, destroyed before it is replaced and again in HideObj.
    /// </summary>
    private Texture2D cardMask;
    /// <summary>
    /// Asset group loaded for the card currently shown; it is released only after the next group
    /// finishes loading, or in HideObj.
    /// </summary>
    private List<string> resourcePathList;

    /// <summary>
    /// 非表示に変更されたか
    /// </summary>
	public bool IsFadeout { get; set; }

    /// <summary>
    /// インジケータ
    /// </summary>
	public LoadingBase ProgressObj { get { return Progress; } }

    /// <summary>
    /// マッチング中
    /// </summary>
	public bool IsMatching
    {
		get { return Matching; }
		set { Matching = value; }
	}

    /// <summary>
    /// インジケータの表示を変更する
    /// </summary>
    /// <param name="enable"></param>
    /// <param name="immediate"></param>
	public void SetShowProgress(bool enable, bool immediate = false)
	{
		// The anchor group and the indicator always get opposite alphas, e.g. enable true gives
		// the indicator 1 and the anchor 0.
		this.ShowProgress = enable;
		float alpha = enable ? 1.0f : 0.0f;
   
		// Immediate mode sets alpha only on a UISprite found on the objects themselves; the other
		// branch tweens the whole objects over 0.5 seconds.
		if(immediate)
		{
			if(Anchor) 
			{
				var sprite = Anchor.GetComponent<UISprite>();
				if(sprite) {
					sprite.alpha = (1.0f - alpha);
				}
			}
			if(Progress)
			{
				var sprite = Progress.GetComponent<UISprite>();
				if(sprite) {
					sprite.alpha = alpha;
				}
			}
		} 
		else 
		{
			if(Anchor) {
				TweenAlpha.Begin(Anchor.gameObject, 0.5f, (1.0f - alpha));
			}
			if(Progress) {
				TweenAlpha.Begin(Progress.gameObject, 0.5f, alpha);
			}
		}
	}

	void Start()
    {
		IsFadeout = false;	//初期化
		DotCnt = 0;			//初期化

		// Applies the serialized ShowProgress state at once through zero-duration tweens.
		float alpha = this.ShowProgress ? 1.0f : 0.0f;
        if(Anchor) {
			TweenAlpha.Begin(Anchor.gameObject, 0f, (1.0f - alpha));
		}
		if(Progress) {
			TweenAlpha.Begin(Progress.gameObject, 0f, alpha);
		}
	}

	IEnumerator SetLoadingText()
    {
		// Retries random cards until one passes the checks; continue inside the switch also
		// restarts the while loop, so class and evolution cards are skipped as well.
		if (Battle)
		{
            var cardList = GameMgr.GetIns().GetDataMgrIns().GetAllCardID();
            int listCount = cardList.Count;
            while (true)
            {
                int baseCardID = cardList[Random.Range(0, listCount)];
                var cardInfo = Wizard.CardMaster.GetInstance().GetCardParameterFromId(baseCardID);
                // Switches to the base card ID, so the exclusion list check and the art path both
                // use the base card.
                baseCardID = cardInfo.BaseCardId;
                if (Wizard.Data.Load.data.loading_exclusion_card_list.Contains(baseCardID))
                {
                    continue;
                }

                var pathType = Cute.ResourcesManager.AssetLoadPathType.UnitCardTextures;
                switch (cardInfo.CharType)
                {
                    case CardBasePrm.CharaType.NORMAL:
                        pathType = Cute.ResourcesManager.AssetLoadPathType.UnitCardTextures;
                        break;
                    case CardBasePrm.CharaType.SPELL:
                        pathType = Cute.ResourcesManager.AssetLoadPathType.SpellCardTextures;
                        break;
                    case CardBasePrm.CharaType.FIELD:
                    case CardBasePrm.CharaType.CHANT_FIELD:
                        pathType = Cute.ResourcesManager.AssetLoadPathType.SpellCardTextures;
                        break;
                    case CardBasePrm.CharaType.CLASS:
                    case CardBasePrm.CharaType.EVOLUTION:
                        continue;
                }

    			LoadingTextObj.labels[0].text = cardInfo.CardName;
                LoadingTextObj.labels[1].text = Global.GetConvertWrapText(LoadingTextObj.labels[1], cardInfo.Description);

                // Builds a 16x32 grey mask whose pixel value is the smaller of a horizontal ramp
                // and a vertical ramp.
                int maskWidth = 16;
                int maskHeight = 32;
                if (cardMask != null)
                {
                    Destroy(cardMask);
                }
                cardMask = new Texture2D(maskWidth, maskHeight);
                Color[] cols = new Color[maskWidth * maskHeight];
                float[] col_width = Enumerable.Repeat(6.0f, maskWidth).ToArray();
                for (int i = 0; i < col_width.Length; i++)
                {
                    // Horizontal ramp falls from 6 at column 0 to 0 at column 15, e.g. column 5
                    // gives 6 × (1 − 5/15) = 4.
                    col_width[i] = Mathf.Lerp(6.0f, 0.0f, i / (float)(maskWidth - 1));
                }
                float[] col_height = Enumerable.Repeat(8.5f, maskHeight).ToArray();
                int colum_half = col_height.Length / 2;
                // Vertical ramp rises from 0 to 8.5 over rows 0–15 and is mirrored onto rows
                // 31–16, so the middle two rows are 8.5 and the edge rows 0.
                for (int i = 0; i < colum_half; i++)
                {
                    float height_value = Mathf.Lerp(0.0f, 8.5f, i / (float)(colum_half-1));
                    col_height[i] = height_value;
                    col_height[col_height.Length-1 - i] = height_value;
                }
                
                for (int i = 0; i < cols.Length; i++)
                {
                    // i % width is the column and i / width the row, e.g. i = 37 gives column 5
                    // (4.0) and row 2 (8.5 × 2/15 ≈ 1.13), so the pixel is 1.13.
                    float min = Mathf.Min(col_width[i % maskWidth], col_height[i / maskWidth]);
                    cols[i] = new Color(min, min, min);
                }
                cardMask.SetPixels(cols);
                cardMask.wrapMode = TextureWrapMode.Clamp;
                cardMask.Apply();

                var resMgr = Cute.Toolbox.ResourcesManager;
                // The previous group is removed only after the new group has loaded, so the old
                // card's assets stay loaded while the new ones load.
                var oldPathList = resourcePathList;
                resourcePathList = new List<string>()
                {
                    resMgr.GetAssetTypePath(baseCardID.ToString(), pathType, false),
                    resMgr.GetAssetTypePath("class_base_common", Cute.ResourcesManager.AssetLoadPathType.ClassCharaMaterialMain, false),
                };
                yield return StartCoroutine(resMgr.LoadAssetGroupAsync(resourcePathList, null, true));
                if (oldPathList != null)
                {
                    resMgr.RemoveAssetGroup(oldPathList);
                }

                // The texture and material are read from the group that was just loaded; the
                // material gets the card art as _MainTex and the generated mask as _MaskTex.
                Texture main = resMgr.LoadObject<Texture>(resMgr.GetAssetTypePath(baseCardID.ToString() + "0", pathType, true), true, false);

                LoadingTextObj.textures[0].mainTexture = null;
                LoadingTextObj.textures[0].material = resMgr.LoadObject<Material>(resMgr.GetAssetTypePath("class_base_common", Cute.ResourcesManager.AssetLoadPathType.ClassCharaMaterialMain, true), true, false);
                LoadingTextObj.textures[0].material.SetTexture("_MainTex", main);
                LoadingTextObj.textures[0].material.SetTexture("_MaskTex", cardMask);

                LoadingTextObj.textures[0].gameObject.SetActive(false);
                LoadingTextObj.textures[0].gameObject.SetActive(true);
                // Leaves the retry loop once a card has been shown.
                break;
            }
		}
        else
        {
            // Picks a tip from 1 to 36 and formats it to four digits, e.g. 7 gives the keys
            // Load_Title0007 and Load_Desc0007.
            int TipsIndex = Random.Range(LOADING_TIPS_INDEX_MIN, LOADING_TIPS_INDEX_MAX + 1);
            LoadingTextObj.labels[0].text = Global.GetConvertWrapText(LoadingTextObj.labels[0], Wizard.Data.SystemText.Get(string.Format("Load_Title{0}", TipsIndex.ToString("0000"))));
            LoadingTextObj.labels[1].text = Global.GetConvertWrapText(LoadingTextObj.labels[1], Wizard.Data.SystemText.Get(string.Format("Load_Desc{0}", TipsIndex.ToString("0000"))));
        }
    }

    // Update is called once per frame
    void Update()
    {
        // FadeInAndLoad deactivates the anchor, so it comes back on the next frame with its
        // UIAnchor component enabled.
        if(Anchor && Anchor.gameObject.activeSelf == false) {
			Anchor.enabled = true;
			Anchor.gameObject.SetActive(true);
		}
	}

    /// <summary>
    /// 読み込み中の文字アニメーション
    /// </summary>
    /// <returns></returns>
	IEnumerator LoadingTextAnimation()
    {
        // Rebuilds the label every 0.05 seconds from the text key plus DotCnt dots; across ticks
        // DotCnt runs 1, 2, 3, 0 and repeats.
        while (true)
        {
            var _text = Wizard.Data.SystemText;

            if (_text != null)
            {
                if (LoadingLabel)
                {
                    if (this.Matching)
                    {
                        // Matching mode uses a different text key than normal loading.
                        LoadingLabel.text = _text.Get("Battle_0008");
                    }
                    else
                    {
                        LoadingLabel.text = _text.Get("System_0001");
                    }

                    this.DotCnt++;

                    if (this.DotCnt > 3)
                    {
                        //ロード中の[.]の数
                        this.DotCnt = 0;
                    }

                    for (int i = 0; i < DotCnt; i++)
                    {
                        LoadingLabel.text += ".";
                    }
                }

                // With notText set, the label is built and then blanked, so it shows nothing.
                if (notText && LoadingLabel)
                {
                    LoadingLabel.text = string.Empty;
                }
            }

            yield return new WaitForSeconds(0.05f);
        }
    }


    //フェードイン, [notBlack]背景ブラックの有無, [notCollider]タップブロックの有無
	public void FadeIn(bool notBlack = false, bool notCollider = false, float alphe = 1f, float panelFadeInDuration = 0.5f)
    {
		// Each call starts a new fade-in, but the text animation starts only if HideObj has not
		// left a running handle.
		StartCoroutine(FadeInAndLoad( notBlack, notCollider, alphe, panelFadeInDuration ));

        if (coroutine == null)
        {
			coroutine = StartCoroutine( LoadingTextAnimation() );
		}
	}

    /// <summary>
    /// ロードしてフェードインする
    /// </summary>
    /// <returns></returns>
	IEnumerator FadeInAndLoad(bool notBlack = false, bool notCollider = false, float alphe = 1f, float panelFadeInDuration = 0.5f)
    {
		var panel = this.GetComponent<UIPanel>();
		if(panel) {
			panel.alpha = 0.01f;
		}

        // The BoxCollider must exist on this object; when enabled it blocks taps behind the
        // overlay.
        if (notCollider)
        {
			GetComponent<BoxCollider>().enabled = false;
		}
        else
        {
			GetComponent<BoxCollider>().enabled = true;
		}

        if (Anchor)
        {
			Anchor.gameObject.SetActive(false);
		}

		TweenAlpha.Begin(gameObject, panelFadeInDuration, 1f);		//フェードイン
		// Cancels a HideObj left pending by an earlier FadeOut, so fading out and quickly back in
		// does not hide the overlay.
		CancelInvoke("HideObj");                                    //キャンセル
		IsFadeout = false;

        // Expects a child named Bg carrying a UISprite.
        var bgObj = transform.FindChild("Bg").gameObject;
        if (notBlack)
        {
			bgObj.SetActive(false);
		}
        else
        {
			if (LoadingTextObj != null)
			{
				// The background is shown only after the text and any card assets are ready.
				yield return StartCoroutine(SetLoadingText());
			}

			bgObj.SetActive(true);
			// alphe sets only the opacity of the black background.
			bgObj.GetComponent<UISprite>().color = new Color(0, 0, 0, alphe);

            // 背景のアニメーション
            if(null != BGTexture)
            {
                BGTexture.alpha = 0f;
                TweenAlpha.Begin(BGTexture.gameObject, 0.5f, 1f);
            }
		}
	}

	/// <summary>
    /// フェードアウト
    /// </summary>
	public void FadeOut()
    {
        if(null != BGTexture)
        {
            TweenAlpha.Begin(BGTexture.gameObject, 0.25f, 0f);
        }

		TweenAlpha.Begin(gameObject, 0.5f, 0f);                     //フェードアウト
		// The delay matches the 0.5-second panel fade.
		Invoke("HideObj", 0.5f);                                    //0.5秒後にGameObjectを非表示

		IsFadeout = true;
	}

	/// <summary>
    /// 非表示に変更
    /// </summary>
	private void HideObj()
    {
		// Clearing the handle lets the next FadeIn start the animation again.
		if (coroutine != null)
        {
			StopCoroutine(coroutine);
			coroutine = null;
		}

        if (cardMask != null)
        {
            Destroy(cardMask);
        }

        // The list is cleared and set to null so the next SetLoadingText finds no old group to
        // remove.
        if (resourcePathList != null)
        {
            Cute.Toolbox.ResourcesManager.RemoveAssetGroup(resourcePathList);
            resourcePathList.Clear();
            resourcePathList = null;
        }

		gameObject.SetActive(false);
	}
}
