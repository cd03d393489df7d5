/*
 * Re-enables the emote buttons after a cooldown: while isEmoteBtnEnabled is false, each frame
 * counts EmoteDelayTime down, and once it is no longer positive every button is turned back on at
 * full white.
 */
using UnityEngine;

namespace Wizard
{
	public class EmoteUI : MonoBehaviour
	{
		[SerializeField]
		public NguiObjs[] EmoteBtnList;
		[SerializeField]
		public NguiObjs EmoteTextP;
		[SerializeField]
		public NguiObjs EmoteTextE;
		[SerializeField]
		public NguiObjs ThinkTextE;
		public float EmoteDelayTime;
		public bool isEmoteBtnEnabled = true;


		
		void Update ()
		{
			// Enabled buttons need no countdown, so nothing runs until other code sets this flag
			// to false.
			if (true == isEmoteBtnEnabled) {
				return;
			}
			emoteCheck();
		}
		
		
		void emoteCheck()
		{
			bool enabled = true;
			
			// Enabling happens on the first frame that finds the delay at or below zero; with 0.05
			// s left and 0.033 s frames, the buttons return on the third frame.
			if(0.0f < EmoteDelayTime){
				EmoteDelayTime -= Time.deltaTime;
				enabled = false;
			}
			
			if (true == enabled)
			{
				onEmotes();
			}
		}


		/// <summary>
		/// Sets the flag first, so Update stops counting from the next frame on; only the first
		/// button entry of each NguiObjs is touched.
		/// </summary>
		void onEmotes()
		{
			isEmoteBtnEnabled = true;
			for (int i = 0; i < EmoteBtnList.Length; ++i) {
				EmoteBtnList[i].buttons[0].enabled = true;
				EmoteBtnList[i].buttons[0].GetComponent<UISprite>().color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
			}
		}
	}
}
