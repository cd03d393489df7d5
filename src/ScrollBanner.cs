/*
 * Rotates through this object's children as a timed banner. Init collects each child with its
 * TweenAlpha and fades in the current one. It then schedules AutoBannerScroll every seven seconds,
 * which fades that child out, steps to the next with wraparound, fades it in and centres the view
 * on it. Init needs at least one child.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScrollBanner : MonoBehaviour {

	private int BannerNum;
	private int CurrentBannerNum;
	private IList<Transform> BannerList = new List<Transform>();
	private IList<TweenAlpha> AlphaList = new List<TweenAlpha>();
	private UICenterOnChild m_CenterOn;
	
	public void Init() {
		m_CenterOn = GetComponent<UICenterOnChild>();
		
		BannerNum = transform.childCount;
		for(int i = 0; i < BannerNum; ++i) {
			Transform bannerElem = transform.GetChild(i);				
			
			AlphaList.Add(bannerElem.GetComponent<TweenAlpha>());
			BannerList.Add(bannerElem);
		}
		
		AlphaList[CurrentBannerNum].PlayForward();
		InvokeRepeating("AutoBannerScroll", 7f, 7f);
	}
	
	private void AutoBannerScroll() {
		AlphaList[CurrentBannerNum].PlayReverse();
		
		// Wraps to the first banner after the last; with three banners, index 2 goes back to 0.
		if(CurrentBannerNum >= BannerNum-1){
			CurrentBannerNum = 0;
		} else {
			CurrentBannerNum += 1;
		}
		
		AlphaList[CurrentBannerNum].PlayForward();
		m_CenterOn.CenterOn(BannerList[CurrentBannerNum]);
	}
}
