/*
 * Adds the local player's emote icons: loading, showing and hiding them yield effects, icons can
 * be focused, and an icon object maps to its emote and voice text.
 */
using System.Collections.Generic;
using UnityEngine;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Player.Emotion
{
    public interface IPlayerEmotion : IEmotion
    {
        IEnumerable<GameObject> IconObjects { get; }

        VfxBase LoadResource();

        VfxBase ShowButtons();

        VfxBase HideButtons();

        void ResetPlayCount();

        void FocusIcon(GameObject go);

        void UnfocusAllIcons();

        VfxBase PlayEmotionFromIconObject(GameObject iconObject);

        string GetVoiceTextFromIconObject(GameObject iconObject);
    }
}
