/*
 * Gives this object's renderer material, and optionally every renderer beneath it, a render queue
 * equal to a base queue plus an offset. Start applies the inspector values. SetRenderQ can be
 * called later with new values and stores them as the current settings.
 */
using UnityEngine;

public class SetRenderQueue : MonoBehaviour
{
    //  レンダラーキュー
    private enum eRenderQueue
    {
        Background  = 1000,
        Geometry    = 2000,
        AlphaTest   = 2450,
        Transparent = 3000,
        Overlay     = 4000
    }

    [SerializeField]
	private int             iRenderQPlus    = 0;            // レンダーキューの補正値
	[SerializeField]
	private	bool            bAttachAllChild = false;        // すべての子供にアタッチする
	[SerializeField]
    private eRenderQueue    eRenderQ        = eRenderQueue.Geometry;            // レンダーキュー設定

	void Start()
    {
		SetRenderQ( (int)eRenderQ, iRenderQPlus, bAttachAllChild );
	}
	
	public void SetRenderQ( int iSetRenderQ, int iSetRenderQPlus, bool bSetAttachAllChild )
    {
        eRenderQ          = (eRenderQueue)iSetRenderQ;
		iRenderQPlus      = iSetRenderQPlus;
        // For example, Transparent (3000) with an offset of 1 gives 3001, which draws after the
        // materials at queue 3000.
        int iSetRenderQue = (int)eRenderQ + iRenderQPlus;
		bAttachAllChild   = bSetAttachAllChild;

        //  このゲームオブジェクトのRendererにレンダーキューを設定していく
        Renderer sRenderer = gameObject.GetComponent<Renderer>();	//  Return first object
        if ( sRenderer != null ) 
        {
            // Renderer.material gives this renderer its own material instance, so the shared
            // material's queue is left unchanged.
            sRenderer.material.renderQueue = iSetRenderQue;
        }

        //  全ての子供にレンダーキューを設定していく
        if ( bAttachAllChild == true ) 
        {
            // GetComponentsInChildren includes this object's own renderer, so when the flag is set
            // that renderer receives the same value twice.
            Renderer[] mRenderers = gameObject.GetComponentsInChildren<Renderer>(); //  Return all objects
            foreach( Renderer mRenderer in mRenderers ) 
            {
                mRenderer.material.renderQueue = iSetRenderQue;
            }
        }
    }
}
