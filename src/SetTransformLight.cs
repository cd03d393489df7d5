/*
 * Moves this object with iTween in two phases once a ShaderLevelMgr reports that the scene has
 * started. Start clears that flag, so the motion waits for other code to set it again. iCount
 * tracks the phase: 0 waits, 1 runs a 2.3 second ping-pong, and the first OnComplete starts a 10
 * second ping-pong with the two points swapped, after which the phase stays at 2.
 */
using UnityEngine;

public class SetTransformLight : MonoBehaviour {

    public  Vector3                 vecPosFrom;
    public  Vector3                 vecPosTo;
    public  int                     iCount = 0;
    private ShaderLevelMgr          sShaderLevelManager = null;
	// Use this for initialization
	void Start ()
    {
        sShaderLevelManager = GameObject.Find("_ShaderLevelMgr").GetComponent<ShaderLevelMgr>();
        sShaderLevelManager.StartScene(false);
    }

	// Update is called once per frame
	void Update () {

        if (iCount == 0 && sShaderLevelManager.bStartScene == true)
        {
            // MoveFrom places the object at vecPosFrom and moves it back to where it stood. The
            // MoveTo below starts 0.1 seconds later and heads for vecPosTo. Both name OnComplete
            // on this object.
            iTween.MoveFrom(this.gameObject,
            iTween.Hash("position", vecPosFrom,
            "time", 2.3f,
            "easeType", "linear",
            "loopType", "pingPong",
            "delay", 0.0,
            "islocal", true,
            "oncomplete", "OnComplete",
            "oncompletetarget", gameObject));


            iTween.MoveTo(this.gameObject,
            iTween.Hash("position", vecPosTo,
            "time", 2.3f,
            "easeType", "linear",
            "loopType", "pingPong",
            "delay", 0.1,
            "islocal", true,
            "oncomplete", "OnComplete",
            "oncompletetarget", gameObject));

            iCount = 1;
        }
	}

    private void OnComplete()
    {
        if (iCount == 1)
        {
            iTween.MoveFrom(this.gameObject,
            iTween.Hash("position", vecPosTo,
            "time", 10f,
            "easeType", "linear",
            "loopType", "pingPong",
            "delay", 0.0,
            "islocal", true));


            iTween.MoveTo(this.gameObject,
            iTween.Hash("position", vecPosFrom,
            "time", 10f,
            "easeType", "linear",
            "loopType", "pingPong",
            "delay", 0.0,
            "islocal", true));
        }
        // This is set unconditionally, so only the first callback while in phase 1 starts the slow
        // tweens.
        iCount = 2;
    }
}
