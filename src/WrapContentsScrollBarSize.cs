/*
 * Sizes a widget to span every wrap-content item so a scroll bar reflects the full list. Start and
 * ContentUpdate do the same work.
 */
using UnityEngine;

public class WrapContentsScrollBarSize : MonoBehaviour{
	public UIWrapContent wrapContent;
	
	void Start(){
		var uiWidget = gameObject.GetComponent<UIWidget>();
		if (uiWidget == null) {
			uiWidget = gameObject.AddComponent<UIWidget>();
		}
		// The count of indices is inclusive: itemSize 100 with minIndex 0 and maxIndex 9 gives a
		// height of 1000.
		uiWidget.height = wrapContent.itemSize * (Mathf.Abs(wrapContent.minIndex - wrapContent.maxIndex) + 1);
		uiWidget.pivot = UIWidget.Pivot.Top;
		transform.localPosition = new Vector3(0, wrapContent.itemSize / 2f, 0);
	}
	
	public void ContentUpdate(){
		var uiWidget = gameObject.GetComponent<UIWidget>();
		if (uiWidget == null) {
			uiWidget = gameObject.AddComponent<UIWidget>();
		}
		uiWidget.height = wrapContent.itemSize * (Mathf.Abs(wrapContent.minIndex - wrapContent.maxIndex) + 1);
		uiWidget.pivot = UIWidget.Pivot.Top;
		transform.localPosition = new Vector3(0, wrapContent.itemSize / 2f, 0);
	}
}
