/*
 * Makes the base class's ResetChildPositions public under the name resetItems.
 */
using UnityEngine;

public class UIWrapContentWizard : UIWrapContent {
	
	public void resetItems(){
		ResetChildPositions();
	}
}
