/*
 * A class info panel that loads resources under a parent for either side, hooks player events, and
 * shows or hides.
 */
using UnityEngine;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.UI
{
    public interface IClassInfomationUI
    {
        void Show();

        void Hide();

        VfxBase LoadResources(Transform parent, bool isPlayer);

        void SetUpEvent(BattlePlayerBase player);
    }
}
