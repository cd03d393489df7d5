/*
 * Implements IClassCharacter with no effect: motion and face changes do nothing, and every method
 * that returns a VfxBase hands back whatever NullVfx.GetInstance gives, so callers get an effect
 * object without a real character behind it.
 */
using UnityEngine;
using Wizard.Battle.View.Vfx;

#pragma warning disable 169

namespace Wizard.Battle.Player.ClassCharacter
{
    public class NullClassCharacter : IClassCharacter
    {
        /// <summary>
        /// Unlike the effect methods, this yields null, so callers using GameObject must check it
        /// first.
        /// </summary>
        public GameObject GameObject {get {return null;}}

        public VfxBase CreateLoadResouceVfx()
        {
            return NullVfx.GetInstance();
        }

        public void PlayMotion(ClassCharaPrm.MotionType motionType)
        {
        }

        public void ChangeFace(ClassCharaPrm.FaceType faceType)
        {
        }

        public VfxBase CreateLoadVoiceResource(string voiceId)
        {
            return NullVfx.GetInstance();
        }

        /// <summary>
        /// forcePlay has no effect here.
        /// </summary>
        public VfxBase PlayVoice(string voiceId, bool forcePlay = false)
        {
            return NullVfx.GetInstance();
        }

        public VfxBase ShowVoiceMessage(string text)
        {
            return NullVfx.GetInstance();
        }

        public VfxBase HideVoiceMessage()
        {
            return NullVfx.GetInstance();
        }
    }
}
