/*
 * Draws a fading trail through a LineRenderer that Start adds. Each Update pushes the position
 * into a four-entry history and, when the object moved, fills the latest step with a cubic Bezier
 * whose points go to the front with a full lifetime. Lifetimes then count down, expired points are
 * cut from the end, and DrawLine copies the rest to the renderer. ResetPosition clears the trail
 * and fills the history with the current position.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrailRendererCustom : MonoBehaviour
{
	public Material[] materials = new Material[1]{
		null
	};

	public float time = 5f;
	public float startWidth = 1f;
	public float endWidth = 1f;
	public Color startColor = Color.white;
	public Color endColor = Color.white;
	
	
	private LineRenderer lineObj;
	private IList<Vector3> posList;
	private IList<float> timeList;
	private IList<Vector3> posPrevList;
	private float maxDist;
	private bool isActive;
	
	
	private void Start ()
	{
		lineObj = gameObject.AddComponent<LineRenderer>();
		lineObj.SetWidth(startWidth, endWidth);
		lineObj.SetColors(startColor, endColor);
		lineObj.materials = materials;
		lineObj.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		lineObj.receiveShadows = false;
		lineObj.useLightProbes = false;
		
		posList = new List<Vector3>();
		timeList = new List<float>();
		
		posPrevList = new List<Vector3>(){
			Vector3.zero,
			Vector3.zero,
			Vector3.zero,
			Vector3.zero,
		};
		
		maxDist = 0f;
		isActive = false;
	}
	
	
	private void Update ()
	{
		posPrevList.Insert(0, transform.position);
		posPrevList.RemoveAt(posPrevList.Count - 1);
		
		maxDist = Mathf.Max(maxDist, Vector3.Distance(posPrevList[0], posPrevList[1]));
		
		// Three equal recent positions mean rest; on the first moving frame after rest, the method
		// returns early, adding and aging nothing.
		if(posPrevList[1] == posPrevList[2] && posPrevList[2] == posPrevList[3]){
			isActive = false;
		}
		else if(!isActive){
			isActive = true;
			return;
		}
		
		if(posPrevList[1] != posPrevList[2]){
			Vector3 ctrl1 = (posPrevList[2] - posPrevList[3]) * 0.1f + posPrevList[2];
			Vector3 ctrl2 = (posPrevList[1] - posPrevList[0]) * 0.1f + posPrevList[1];
			Vector3[] posArray;
			
			// Point count follows this step's share of the longest step so far, at most 50: half
			// of maxDist gives 25, so 27 points are requested and the loop skips index 0.
			int point = (int)((Vector3.Distance(posPrevList[1], posPrevList[2]) / maxDist) * 50f);
			posArray = MotionUtils.GetBezierCubic(posPrevList[2], ctrl1, ctrl2, posPrevList[1], point + 2);
			
			for(int i = 1; i < posArray.Length; ++i){
				posList.Insert(0, posArray[i]);
				timeList.Insert(0, time);
			}
		}
		
		for(int i = 0; i < timeList.Count; ++i){
			timeList[i] -= Time.deltaTime;
			
			// Newer points sit at the front, so once one expires every later entry is older and
			// all of them are removed.
			if(timeList[i] < 0f){
				while(i < timeList.Count){
					timeList.RemoveAt(i);
					posList.RemoveAt(i);
				}
				break;
			}
		}
		
		DrawLine();
	}
	
	
	private void DrawLine ()
	{
		lineObj.SetVertexCount(posList.Count);
		
		for(int i = 0; i < posList.Count; ++i){
			lineObj.SetPosition(i, posList[i]);
		}
	}
	
	
	public void ResetPosition ()
	{
		if(posList != null){
			posList.Clear();
			timeList.Clear();
			
			DrawLine();
		}
		
		if(posPrevList != null){
			for(int i = 0; i < posPrevList.Count; ++i){
				posPrevList[i] = transform.position;
			}
		}
	}
}
