/*
 * Wraps the shared emotion playback so an opponent's motion, face, voice and text play only when
 * the SHOW_OPPONENT_EMOTE preference is on. Otherwise callers get the shared NullVfx instance
 * instead of a real effect. Only the overload with hideTextTime lets forcePlay skip that check.
 */
using Wizard.Battle.Player.ClassCharacter;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Player.Emotion
{
    public class EnemyEmotionBase : EmotionBase
    {
        public EnemyEmotionBase(int skinId, IClassCharacter classCharacter) : base(skinId, classCharacter)
        {
        }

        /// <summary>
        /// This overload has no forcePlay, so it is always gated by the preference.
        /// </summary>
        public override VfxBase PlayEmotion(ClassCharaPrm.MotionType motionType, ClassCharaPrm.FaceType faceType, string voiceId, string text)
        {
            return PlayerPrefsWrapper.GetBool(PlayerPrefsWrapper.SHOW_OPPONENT_EMOTE) ? base.PlayEmotion(motionType, faceType, voiceId, text) : NullVfx.GetInstance();
        }

        public override VfxBase PlayEmotion(ClassCharaPrm.MotionType motionType, ClassCharaPrm.FaceType faceType, string voiceId, string text, float hideTextTime, bool forcePlay = false)
        {
            // Even when player chooses not to see opponent emotes, we still want to play the emote when
            // the player's character plays a submission win dialog as it would ruin the cutscene.
            if (forcePlay)
            {
                return base.PlayEmotion(motionType, faceType, voiceId, text, hideTextTime, forcePlay);
            }

            // When forcePlay is false, the preference decides, and the false flag is still passed
            // down to base.
            return PlayerPrefsWrapper.GetBool(PlayerPrefsWrapper.SHOW_OPPONENT_EMOTE) ? base.PlayEmotion(motionType, faceType, voiceId, text, hideTextTime, forcePlay) : NullVfx.GetInstance();
        }
    }
}
