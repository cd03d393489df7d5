/*
 * Drives a loading screen's progress display from a coroutine that runs while the object is
 * enabled. Every 0.05 seconds it reads ResourcesManager's download and load counters and turns
 * them into a 0–1 fraction stored in CurrentProgress. It writes that fraction to the percentage
 * label, the progress bar and a status line whose trailing dots cycle from none to three. Start
 * hides the main object and gives its anchor the loading UI camera, and the coroutine shows it
 * after its first pass. OnDisable stops the coroutine so the next enable starts a fresh one, and
 * subclasses steer the display through setMaxAssetsNum, setLoadingComment and isLabelUpdate.
 */
using Cute;
using UnityEngine;
using System.Collections;

public class LoadingBase : UIBase
{
    [SerializeField]
    GameObject mainObj;
    [SerializeField]
    UILabel ParLabel;
    [SerializeField]
    UIProgressBar LoadingBar;
    [SerializeField]
    protected UILabel LoadTitleLabel;
    [SerializeField]
    protected UILabel LoadTextLabel;
    [SerializeField]
    UITexture BGTexture;
    private string comment = string.Empty;
    /// <summary>
    /// When false, the coroutine leaves LoadTextLabel alone so a subclass can show its own text
    /// there.
    /// </summary>
    protected bool isLabelUpdate = true;

    private int loadIndex = 0;

    /// <summary>
    /// Handle of the running progress coroutine; null means none is running, which OnEnable checks
    /// so it never starts a second one.
    /// </summary>
    private Coroutine coroutine = null;

    private int loadAssetsMaxNum = 0;

    public float CurrentProgress { get; private set; }

    public bool MaximumValueFixedMode { get; set; }

    void Awake()
    {
        MaximumValueFixedMode = false;
        CurrentProgress = 0f;
    }

    virtual protected void Start()
    {
        if (LoadTextLabel)
            comment = Wizard.Data.SystemText.Get("System_0001");

        if (ParLabel)
        {
            ParLabel.text = 0.ToString() + "％";
        }

        if (mainObj)
        {
            mainObj.SetActive(false);
            mainObj.GetComponent<UIAnchor>().uiCamera = UIManager.GetInstance().UIRootLoadingCamera;
        }
        // Unity normally calls OnEnable before Start, so this call only starts the coroutine when
        // none is running.
        OnEnable();
    }


    public virtual void fadeOutLoading()
    {

    }
    public void closeLoading()
    {
        if (this.gameObject != null)
        {
            Destroy(this.gameObject);
        }
    }

    void OnEnable()
    {
        if (coroutine == null)
        {
            setParLabelActive(true);
            coroutine = StartCoroutine(lodingAnimation());
        }
    }

    void OnDisable()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
            coroutine = null;
        }
    }

    public void setMaxAssetsNum( bool enable, int num )
    {
        MaximumValueFixedMode = enable;
        loadAssetsMaxNum = num;
    }

    public void setLoadingComment(string comment)
    {
        this.comment = comment;
    }

    public void setParLabelActive(bool isactive)
    {
        if (ParLabel)
        {
            if (ParLabel.gameObject.activeSelf != isactive)
            {
                ParLabel.gameObject.SetActive(isactive);
            }
        }
    }
    public IEnumerator lodingAnimation()
    {
        if (mainObj)
            mainObj.SetActive(false);
	
        while (true)
        {
            float max = 0f;

            if (MaximumValueFixedMode)
            {
                max = loadAssetsMaxNum;
            }
            else
            {
                max = ResourcesManager.GetDownLoadMax() + ResourcesManager.GetLoadingMax();
            }

            float cur = ResourcesManager.GetDownLoadCompleted() + ResourcesManager.GetLoadingCompleted();
            // A zero maximum gives 0 instead of dividing by zero; for example 30 of 120 items
            // gives 0.25, shown as "25.0%", and counters that overshoot are clamped to 1.
            CurrentProgress = max == 0 ? 0 : cur / max;
            if (CurrentProgress > 1f) CurrentProgress = 1f;

            if ( ParLabel ) {
                ParLabel.text = string.Format( "{0:f1}%", CurrentProgress * 100f );
            }
	
            if(LoadingBar)
                LoadingBar.value=CurrentProgress;

            string loadIndexStr = string.Empty;
            for (int i = 0; i < loadIndex; ++i)
                loadIndexStr += ".";
            if (Wizard.Data.SystemText == null)
                yield return 0;
            if( isLabelUpdate )
                if (LoadTextLabel)
                    LoadTextLabel.text = comment + loadIndexStr;

            loadIndex++;

            if (loadIndex >= 4)
                loadIndex = 0;
            yield return new WaitForSeconds(0.05f);
            if (mainObj && !mainObj.activeSelf)
            {
                mainObj.SetActive(true);
                mainObj.GetComponent<UIAnchor>().enabled = true;
            }
        }
    }
}
