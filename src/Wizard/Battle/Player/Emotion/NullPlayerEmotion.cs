// The player emotion of a side that has no emotes (AI practice, network opponents' own side, simulations): shows and plays nothing.
using System;
using System.Collections.Generic;
using UnityEngine;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Player.Emotion
{
	public class NullPlayerEmotion : IPlayerEmotion
	{
		/// <summary>
		/// One shared empty array lets callers loop over IconObjects without a null check.
		/// </summary>
		private static readonly GameObject[] NoIcons = new GameObject[0];

		/// <summary>
		/// Adding and removing handlers do nothing, so a subscribed handler never runs.
		/// </summary>
		public event Func<ClassCharaPrm.EmotionType, VfxBase> OnPlay { add {} remove {} }

		/// <summary>
		/// The position is always the zero vector because there is no leader to place.
		/// </summary>
		public Vector3 LeaderPosition { get { return Vector3.zero; } }

		/// <summary>
		/// Enable is only stored; nothing in this class reads it.
		/// </summary>
		public bool Enable { get; set; }

		public IEnumerable<GameObject> IconObjects { get { return NoIcons; } }

		/// <summary>
		/// Every effect-returning member gives the shared NullVfx, so callers can register the
		/// result into sequences as with a real emotion.
		/// </summary>
		public VfxBase PlayEmotion(ClassCharaPrm.EmotionType emoteType, float hideTextTime) { return NullVfx.GetInstance(); }

		public VfxBase PlayEmotion(ClassCharaPrm.MotionType motionType, ClassCharaPrm.FaceType faceType, string voiceId, string text) { return NullVfx.GetInstance(); }

		public VfxBase ReceiveOpponentEmotion(ClassCharaPrm.EmotionType emotionType) { return NullVfx.GetInstance(); }

		public VfxBase LoadResource() { return NullVfx.GetInstance(); }

		public VfxBase ShowButtons() { return NullVfx.GetInstance(); }

		public VfxBase HideButtons() { return NullVfx.GetInstance(); }

		public void ResetPlayCount() {}

		public void FocusIcon(GameObject go) {}

		public void UnfocusAllIcons() {}

		public VfxBase PlayEmotionFromIconObject(GameObject iconObject) { return NullVfx.GetInstance(); }

		/// <summary>
		/// The result is an empty string rather than null, so callers can show it directly.
		/// </summary>
		public string GetVoiceTextFromIconObject(GameObject iconObject) { return string.Empty; }
	}
}
