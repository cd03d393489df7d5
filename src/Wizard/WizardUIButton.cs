/*
 * Extends NGUI's UIButton with delegate lists that fire when the button is pressed and when it is
 * released, besides its usual click events.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Wizard {
  /// <summary>
  /// NGUIのUIButtonを継承したプロジェクト設定用マイ・クラス
  /// </summary>
  public class WizardUIButton : UIButton {
    /// <summary> ボタン押下イベント </summary>
    public List<EventDelegate> onPress = new List<EventDelegate>();

    /// <summary> ボタンリリースイベント </summary>
    public List<EventDelegate> onRelease = new List<EventDelegate>();

    protected override void OnPress(bool isPressed) {
      base.OnPress(isPressed);
      // The lists run only when the button is enabled and no other button is current.
      // UIButton.current points at this button while they run and is cleared afterwards, and the
      // visual state is then forced to Pressed or Normal.
      if (current == null && isEnabled && isPressed) { //Press
        current = this;
        EventDelegate.Execute(onPress); //Execute Press
        current = null;
        SetState(UIButtonColor.State.Pressed, true);
      } else if (current == null && isEnabled && !isPressed) { //Release
        current = this;
        EventDelegate.Execute(onRelease); //Execute Release
        current = null;
        SetState(UIButtonColor.State.Normal, true);
      }
    }
  }
}
