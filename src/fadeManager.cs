/*
 * Drives a full-screen fade as a state machine checked every frame. FEAD_OUT raises the sprite's
 * alpha until it is opaque, then holds it in BLACK. FEAD_IN lowers the alpha to zero, then returns
 * to NONE. In every state except NONE, the sprite's BoxCollider is enabled so it swallows touches.
 * Both fade starts also call UIManager's OpenNotTouch. That lock is released by offNotTouch only
 * when a fade-in completes or Close is called, so it stays on through fade-out and BLACK.
 */
using UnityEngine;

public class FadeManager : MonoBehaviour {

	//フェードのスピード
    private const float		FADE_SPEED		= 2f;

    [SerializeField] private UISprite feadSprite;

    private BoxCollider feadBox;

    // フェードのシーン状態
    public enum FadeScene
    {
        NONE = 0,
        FEAD_IN,
        FEAD_OUT,
        BLACK
    }

    //フェードのシーン状態
    private FadeScene           FadeNowScene    = FadeScene.NONE;

    // フェード終了時のコールバック
    private System.Action OnFinishFadeoutCallback = null;
    /// <summary>
    /// Each set call replaces the stored callback, and passing no callback clears it.
    /// </summary>
    private System.Action OnFinishFadeinCallback  = null;
    
    void Start()
    {
    
    }

    void Update()
    {
        switch (FadeNowScene)
        {
            case FadeScene.NONE:
                feadSprite.alpha    = 0f;
                feadBoxOnOff(false);
                break;

			// フェードアウト
            case FadeScene.FEAD_OUT:
                feadSprite.alpha += (Time.deltaTime * FADE_SPEED);
                feadBoxOnOff(true);
                if (feadSprite.alpha >= 1f)
                {
                    feadSprite.alpha = 1f;
                    // BLACK is set before the callback runs, so a callback that starts a fade-in
                    // is not overwritten by this frame.
                    FadeNowScene = FadeScene.BLACK;
                    if( OnFinishFadeoutCallback != null ) OnFinishFadeoutCallback();
                }
                break;

			// フェードイン
            case FadeScene.FEAD_IN:
                feadSprite.alpha -= (Time.deltaTime * FADE_SPEED);
                feadBoxOnOff(true);
                if (feadSprite.alpha <= 0f)
                {
                    feadSprite.alpha    = 0f;
                    feadBoxOnOff(false);
                    UIManager.GetInstance().offNotTouch();
                        // NONE is set before the callback, so a callback that starts a new
                        // fade-out keeps its new state.
                        FadeNowScene = FadeScene.NONE;
                    if( OnFinishFadeinCallback != null ) OnFinishFadeinCallback();
                }
                break;

			// フェード中はずっと一緒.
            case FadeScene.BLACK:
                feadSprite.alpha    = 1f;
                feadBoxOnOff(true);
                break;
        }
    }

	// フェードイン開始
    public void setFadeOpen(System.Action onFinishCallback = null)
    {
		// タッチを制御する.
        UIManager.GetInstance().OpenNotTouch();
        FadeNowScene            = FadeScene.FEAD_IN;
        // The fade-in always starts fully opaque, whatever the current alpha is.
        feadSprite.alpha        = 1f;
        feadBoxOnOff(true);

        OnFinishFadeinCallback = onFinishCallback;
    }

	// フェードアウト開始.
    public void setFadeClose(System.Action onFinishCallback = null)
    {
        // タッチを制御する.
        UIManager.GetInstance().OpenNotTouch();
        FadeNowScene        = FadeScene.FEAD_OUT;
        // The collider is not enabled here; the next Update turns it on.
        feadSprite.alpha    = 0f;

        OnFinishFadeoutCallback = onFinishCallback;
    }

    /// <summary>
    /// Resets at once: no callback fires, and the touch lock is released.
    /// </summary>
    public void Close()
    {
        this.FadeNowScene       = FadeManager.FadeScene.NONE;
        feadSprite.alpha        = 0f;
        feadBoxOnOff(false);
        UIManager.GetInstance().offNotTouch();
    }

    /// <summary>
    /// Only the collider blocks touches here, because OpenNotTouch is not called.
    /// </summary>
    public void setBlack()
    {
        FadeNowScene        = FadeScene.BLACK;
        feadSprite.alpha    = 1f;
        feadBoxOnOff(true);
    }

    /// <summary>
    /// The collider is cached from the sprite on first use; if the sprite has no BoxCollider, the
    /// first call throws.
    /// </summary>
    private void feadBoxOnOff(bool flag)
    {
        if (feadBox == null)
        {
            feadBox    = feadSprite.GetComponent<BoxCollider>();
        }
        feadBox.enabled = flag;
    }

    public FadeScene getFadeScene()
    {
        return FadeNowScene;
    }
}
