/*
 * Drives a leader character's GameObject. Resource loading, voice loading, voice playback and
 * voice messages return effects, while motions and faces are set directly without one.
 */
using UnityEngine;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Player.ClassCharacter
{
    public interface IClassCharacter
    {
        GameObject GameObject { get; }

        VfxBase CreateLoadResouceVfx();

        void PlayMotion(ClassCharaPrm.MotionType motionType);

        void ChangeFace(ClassCharaPrm.FaceType faceType);

        VfxBase CreateLoadVoiceResource(string voiceId);

        VfxBase PlayVoice(string voiceId, bool forcePlay = false);

        VfxBase ShowVoiceMessage(string text);

        VfxBase HideVoiceMessage();
    }
}
