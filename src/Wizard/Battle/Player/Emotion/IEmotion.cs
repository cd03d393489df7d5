/*
 * Plays leader emotes, either by preset type or as a mix of motion, face, voice and text, and
 * receives the opponent's emotes. OnPlay subscribers return the effect for each emotion type.
 */
using System;
using UnityEngine;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Player.Emotion
{
    public interface IEmotion
    {
        event Func<ClassCharaPrm.EmotionType, VfxBase> OnPlay;

        Vector3 LeaderPosition { get; }

        bool Enable { get; set; }

        VfxBase PlayEmotion(ClassCharaPrm.EmotionType emoteType, float hideTextTime);

        VfxBase PlayEmotion(ClassCharaPrm.MotionType motionType, ClassCharaPrm.FaceType faceType, string voiceId, string text);

        VfxBase ReceiveOpponentEmotion(ClassCharaPrm.EmotionType emotionType);
    }
}
