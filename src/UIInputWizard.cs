/*
 * Extends UIInput so a cancelled on-screen keyboard keeps its text, and runs extra handlers on
 * deselect.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIInputWizard : UIInput{
	
	public List<EventDelegate> onDeselect = new List<EventDelegate>();
	
	protected override void Update(){
		if (mKeyboard != null && (mKeyboard.done || !mKeyboard.active))
			if (mKeyboard.wasCanceled)
				value = mKeyboard.text;
		
		base.Update();
	}
	
	protected override void OnDeselectEvent(){
		base.OnDeselectEvent();
		// The handlers run only when no input was current, and they see this field as
		// UIInput.current.
		if (UIInput.current == null){
			UIInput.current = this;
				EventDelegate.Execute (onDeselect);
			UIInput.current = null;
			this.UpdateLabel();
		}
	}
}
