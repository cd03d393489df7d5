// A leader's emotes: an emotion plays the leader's motion and face, its voice line and the line's text balloon for a while.
using System;
using System.Collections.Generic;
using UnityEngine;
using Wizard.Battle.Player.ClassCharacter;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Player.Emotion
{
	public class EmotionBase : IEmotion
	{
		/// <summary>
		/// This is the number of seconds the text balloon stays up when a caller gives no time.
		/// </summary>
		protected const float DEFAULT_HIDE_TEXT_TIME = 1.5f;

		protected readonly int _skinId;
		protected readonly IClassCharacter _classCharacter;

		/// <summary>
		/// Each handler's effect runs in parallel with the emotion's own effect.
		/// </summary>
		public event Func<ClassCharaPrm.EmotionType, VfxBase> OnPlay;

		public EmotionBase(int skinId, IClassCharacter classCharacter)
		{
			_skinId = skinId;
			_classCharacter = classCharacter;
			// When Enable is false, only the type-based PlayEmotion plays nothing. The
			// motion-level overloads ignore the flag.
			Enable = true;
		}

		public bool Enable { get; set; }

		public Vector3 LeaderPosition
		{
			// The position is the zero vector when there is no character or it has no game object.
			get { return (_classCharacter != null && _classCharacter.GameObject != null) ? _classCharacter.GameObject.transform.position : Vector3.zero; }
		}

		public virtual VfxBase PlayEmotion(ClassCharaPrm.EmotionType emoteType, float hideTextTime)
		{
			string voiceId = GetVoiceId(emoteType);
			// A skin with no voice line for this emote plays nothing at all, not even its motion
			// or face.
			if (!Enable || voiceId == null)
			{
				return NullVfx.GetInstance();
			}
			var vfx = ParallelVfxPlayer.Create(PlayEmotion(GetMotion(emoteType), GetFace(emoteType), voiceId, GetVoiceText(voiceId), hideTextTime));
			if (OnPlay != null)
			{
				// Handlers are called one by one from the invocation list so every returned effect
				// is kept. Invoking the event directly would keep only the last handler's result.
				foreach (Func<ClassCharaPrm.EmotionType, VfxBase> handler in OnPlay.GetInvocationList())
				{
					vfx.Register(handler(emoteType));
				}
			}
			return vfx;
		}

		public virtual VfxBase PlayEmotion(ClassCharaPrm.MotionType motionType, ClassCharaPrm.FaceType faceType, string voiceId, string text)
		{
			return PlayEmotion(motionType, faceType, voiceId, text, DEFAULT_HIDE_TEXT_TIME);
		}

		public virtual VfxBase PlayEmotion(ClassCharaPrm.MotionType motionType, ClassCharaPrm.FaceType faceType, string voiceId, string text, float hideTextTime, bool forcePlay = false)
		{
			// Without a leader character nothing plays, even if a voice or text is given.
			if (_classCharacter == null)
			{
				return NullVfx.GetInstance();
			}
			// For example, with voice v, text t and 1.5 s: motion and face change, v loads, then v
			// plays while the balloon shows t, waits 1.5 s and hides.
			var seq = SequentialVfxPlayer.Create(InstantVfx.Create(() =>
			{
				_classCharacter.PlayMotion(motionType);
				_classCharacter.ChangeFace(faceType);
			}));
			var speak = ParallelVfxPlayer.Create();
			// An empty voiceId skips both loading and playing. An empty text skips the balloon, so
			// only the motion and face change.
			if (!string.IsNullOrEmpty(voiceId))
			{
				seq.Register(_classCharacter.CreateLoadVoiceResource(voiceId));
				speak.Register(_classCharacter.PlayVoice(voiceId, forcePlay));
			}
			if (!string.IsNullOrEmpty(text))
			{
				speak.Register(SequentialVfxPlayer.Create(_classCharacter.ShowVoiceMessage(text), WaitVfx.Create(hideTextTime), _classCharacter.HideVoiceMessage()));
			}
			seq.Register(speak);
			return seq;
		}

		// A leader answers no emote by default; the AI opponent overrides this.
		public virtual VfxBase ReceiveOpponentEmotion(ClassCharaPrm.EmotionType emotionType)
		{
			return NullVfx.GetInstance();
		}

		// The voice line of the emotion for this skin (null when the skin has none).
		protected string GetVoiceId(ClassCharaPrm.EmotionType emoteType)
		{
			// A NULL type, a missing emotion table, or a skin absent from it gives null, which
			// PlayEmotion treats as no emote.
			if (emoteType == ClassCharaPrm.EmotionType.NULL || Wizard.Data.Master._emotionDic == null || !Wizard.Data.Master._emotionDic.ContainsKey(_skinId))
			{
				return null;
			}
			Wizard.Emotion emotion;
			return GameMgr.GetIns().GetDataMgrIns().GetEmotionDataBySkinId(_skinId).TryGetValue(emoteType, out emotion) ? emotion.voice_id : null;
		}

		// The shown text of a voice line is keyed by its voice id.
		protected static string GetVoiceText(string voiceId)
		{
			// An empty voice id gives empty text without calling SystemText.Get.
			return string.IsNullOrEmpty(voiceId) ? string.Empty : SystemText.Get(voiceId);
		}

		protected static ClassCharaPrm.MotionType GetMotion(ClassCharaPrm.EmotionType emoteType)
		{
			// LOSE and RETIRE use the damage motion; every other emote uses idle.
			return (emoteType == ClassCharaPrm.EmotionType.LOSE || emoteType == ClassCharaPrm.EmotionType.RETIRE) ? ClassCharaPrm.MotionType.damage : ClassCharaPrm.MotionType.idle;
		}

		// The second face for the evolution and forceful emotes.
		protected static ClassCharaPrm.FaceType GetFace(ClassCharaPrm.EmotionType emoteType)
		{
			switch (emoteType)
			{
			case ClassCharaPrm.EmotionType.EVOLUTION_1:
			case ClassCharaPrm.EmotionType.EVOLUTION_2:
			case ClassCharaPrm.EmotionType.EVOLUTION_3:
			case ClassCharaPrm.EmotionType.FORCE:
				return ClassCharaPrm.FaceType.skin_02;
			default:
				return ClassCharaPrm.FaceType.skin_01;
			}
		}
	}
}
