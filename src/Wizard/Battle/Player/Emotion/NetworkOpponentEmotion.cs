/*
 * Handles opponent emotes in online matches; it adds nothing, so preference gating and the
 * forcePlay bypass are inherited unchanged.
 */
using Wizard.Battle.Player.ClassCharacter;
using Wizard.Battle.Player;
using UnityEngine;
using Wizard.Battle.View;

namespace Wizard.Battle.Player.Emotion
{
    public class NetworkOpponentEmotion : EnemyEmotionBase
    {
        public NetworkOpponentEmotion(int skinId, IClassCharacter classCharacter) : base(skinId, classCharacter)
        {
        }
    }
}
