/*
 * Animates a light object's glow and position with iTween. A looping value tween writes 0.3 to 0.5
 * into the material's _Shininess, while move tweens drift the object by fMove on x and y around
 * its start position.
 */
using UnityEngine;

public class Field_CircleTreeLight : MonoBehaviour {
	iTween itw;
	Vector3 vecPos;
	public Renderer rend;

	public float fMove = 0.0f;

	// Use this for initialization
	void Start () {
		vecPos = gameObject.transform.position;
		rend = GetComponent<Renderer>();

		iTween.ValueTo(gameObject, iTween.Hash("from", 0.3f, "to", 0.5f, "time", 1,"easetype", iTween.EaseType.easeOutSine, "looptype",iTween.LoopType.pingPong, "onupdate", "getFloatUpdate", "oncomplete", "CompleteHandler"  ));
		
		// Right after ValueTo, this is the object's only iTween component, the glow tween, so
		// CompleteHandler retimes that tween.
		itw = (iTween)(gameObject.GetComponent (typeof(iTween)));

		iTween.MoveFrom(gameObject, iTween.Hash("x", vecPos.x - fMove, "y", vecPos.y - fMove, "time", 4,"easetype", iTween.EaseType.easeOutSine, "looptype",iTween.LoopType.pingPong));
		iTween.MoveTo(gameObject, iTween.Hash("x", vecPos.x + fMove, "y", vecPos.y + fMove, "time", 5,"easetype", iTween.EaseType.easeOutSine, "looptype",iTween.LoopType.pingPong));

	}

	void CompleteHandler() {
		itw.time = Random.Range(1.0f,10.0f);;
	}

	void getFloatUpdate(float value) {

		rend.material.SetFloat("_Shininess",value);
	}
}
