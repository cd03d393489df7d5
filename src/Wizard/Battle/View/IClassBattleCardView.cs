/*
 * A class card view that exposes its leader character and frame in and out transitions, and can be
 * asked for the current animation clip's time and whether that clip matches a motion.
 */
using Wizard.Battle.Player.ClassCharacter;

namespace Wizard.Battle.View
{
    public interface IClassBattleCardView : IBattleCardView
    {
        IClassCharacter ClassCharacter { get; }

        void StartOutFrame();

        void StartIntoFrame();

        float GetCurrentClipTime();

        bool GetCurrentClipIsName(ClassCharaPrm.MotionType motionType);
    }
}
