/*
 * Draws an animated arrow from one object to another. Start clones the marker into DivideCnt
 * copies. ShowArrow stores the endpoints and turns updates on. Each frame SetArrowLine slides
 * every marker along its own segment of a curve, and HideArrow turns everything off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ArrowControl : MonoBehaviour {

	[SerializeField]
	private int DivideCnt = 10;
	[SerializeField]
	private GameObject ArrowHead;
	[SerializeField]
	private GameObject ArrowEfc;
	[SerializeField]
	private bool isEvo;

	private IList<GameObject> ArrowEfcList;
	private GameObject FromObj;
	private GameObject ToObj;
	
	void Start () {
		ArrowEfcList	= new List<GameObject>();
		ArrowEfcList.Add(ArrowEfc);
		for (int i = 1; i < DivideCnt; i++) {
			GameObject arrow	= Instantiate(ArrowEfc) as GameObject;
			arrow.transform.parent	= transform;
			ArrowEfcList.Add(arrow);
		}

		// Holds each marker's target point on the curve; rotating this list moves every marker one
		// segment forward.
		ArrowTarList			= new List<int>();
		for (int i = 0; i < DivideCnt; i++) {
			ArrowTarList.Add(i);
		}

		HideArrow();
	}

	private bool isOn = false;
	void Update () {
		if (isOn) SetArrowLine();
	}

	public void ShowArrow(GameObject fromObj ,GameObject toObj) {
		FromObj = fromObj;
		ToObj = toObj;
		isOn = true;
		gameObject.SetActive (true);
	}

	public void HideArrow() {
		isOn = false;
		for (int i = 0; i < DivideCnt; i++) ArrowEfcList[i].SetActive(false);
		gameObject.SetActive (false);
	}

	private float ChangeTime;
	private IList<int> ArrowTarList;
	void SetArrowLine() {
		if (isEvo) {
			ChangeTime -= Time.deltaTime * 5;
		} else {
			ChangeTime -= Time.deltaTime;
		}
		
		// The list rotates every second, or every fifth of a second when isEvo is set, so the
		// marker aiming at point 3 next aims at point 4.
		if (ChangeTime <= 0) {
			ChangeTime	= 1;
			ArrowTarList.Add(ArrowTarList[0]);
			ArrowTarList.RemoveAt(0);
		}

		ArrowHead.transform.position	= ToObj.transform.position;
		Vector3 startPosition	= FromObj.transform.position;
		Vector3 controlPosition;
		Vector3 endPosition		= ToObj.transform.position;

		// The control point lies the endpoints' distance along -z and half that distance upward,
		// since down times -0.5 points up.
		controlPosition	= startPosition + Vector3.back * Vector3.Distance(startPosition ,endPosition) 
			+ Vector3.down * Vector3.Distance(startPosition ,endPosition) * -0.5f;

		Vector3[]	pos = new Vector3[DivideCnt];
		pos	= MotionUtils.GetBezierQuad(startPosition, controlPosition, ToObj.transform.position,DivideCnt);

		for (int i = 0; i < pos.Length; i++) {
			// For example, ChangeTime 0.25 puts a marker aiming at point 3 three quarters of the
			// way from point 2 to point 3. Target 0 has no earlier point, so that marker is
			// hidden.
			float ratio	= 1 - ChangeTime;
			if (ArrowTarList[i] != 0) {
				ArrowEfcList[i].SetActive(true);
				ArrowEfcList[i].transform.position	= (pos[ArrowTarList[i]] - pos[ArrowTarList[i]-1]) * ratio + pos[ArrowTarList[i]-1];
			} else {
				ArrowEfcList[i].SetActive(false);
				ArrowEfcList[i].transform.position	= pos[0];
			}	
		}
	}
}
