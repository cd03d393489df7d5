/*
 * Moves this object with iTween in two phases, starting immediately in Start. First it ping-pongs
 * between vecPosFrom and vecPosTo over fTimeStart seconds. Then, at the first OnComplete callback,
 * it switches to a slower ping-pong of fTimeNext seconds with the two points swapped between
 * MoveFrom and MoveTo. With the defaults these are 3 and 12 seconds. The second-phase tweens
 * request no callback.
 */
using UnityEngine;

public class SetTransformLightTarget : MonoBehaviour {

    public  Vector3             vecPosFrom;                     // ライトのスタート時点でのオブジェクトの位置
    public  Vector3             vecPosTo;                       // オブジェクトの位置
    public  bool                bFirst = true;                  // 最初か否か
    public  float               fTimeStart = 3.0f;              // ライトスタート時の動きの時間
    public  float               fTimeNext  = 12.0f;             // その後の動きの時間
	// Use this for initialization
	void Start ()
    {
        // MoveFrom places the object at vecPosFrom and moves it back to its current local
        // position. The MoveTo below starts 0.1 seconds later toward vecPosTo, and both report to
        // OnComplete on this object.
        iTween.MoveFrom(gameObject, iTween.Hash("position", vecPosFrom,
                                                "time",     fTimeStart,
                                                "easeType", "linear",
                                                "loopType", "pingPong",
                                                "delay",    0.0,
                                                "islocal",  true,
                                                "oncomplete", "OnComplete",
                                                "oncompletetarget", gameObject));


        iTween.MoveTo(gameObject,   iTween.Hash("position",  vecPosTo,
                                                "time",     fTimeStart,
                                                "easeType", "linear",
                                                "loopType", "pingPong",
                                                "delay",    0.1,
                                                "islocal",  true,
                                                "oncomplete", "OnComplete",
                                                "oncompletetarget", gameObject));
	}

    private void OnComplete()
    {
        // Both opening tweens name this callback, so it can arrive more than once; only the call
        // that finds bFirst true starts the slow tweens.
        if (bFirst == true)
        {
            iTween.MoveFrom(gameObject, iTween.Hash("position", vecPosTo,
                                                    "time",     fTimeNext,
                                                    "easeType", "linear",
                                                    "loopType", "pingPong",
                                                    "delay",    0.0,
                                                    "islocal",  true));


            iTween.MoveTo(gameObject,   iTween.Hash("position", vecPosFrom,
                                                    "time",     fTimeNext,
                                                    "easeType", "linear",
                                                    "loopType", "pingPong",
                                                    "delay",    0.0,
                                                    "islocal",  true));
        }
        // Cleared whether or not the slow tweens started, so every later callback is ignored.
        bFirst = false;
    }
}
