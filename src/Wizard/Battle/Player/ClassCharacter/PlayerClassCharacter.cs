/*
 * Player-side settings for the shared class character: the tag "Player", the player board position
 * and the player's skin id. Rotation and scale are passed through unchanged, the spine sits at the
 * frame's origin, sorting orders are -1, and the message bubble uses the captured position
 * directly.
 */
using UnityEngine;
using Wizard.Battle.Resource;

namespace Wizard.Battle.Player.ClassCharacter
{
    public class PlayerClassCharacter : ClassCharacterBase
    {
        public PlayerClassCharacter(int classId, IBattleResourceMgr resourceMgr) : base(classId, resourceMgr) { }

        protected override Vector3 MessagePosition { get { return _initPosition; } }
    
        protected override string GetTagName()
        {
            return "Player";
        }

        protected override Quaternion ConvertBackPanelRotation(Quaternion originalRotation)
        {
            return originalRotation;
        }

        protected override Vector3 GetPosition()
        {
            return Global.CLASS_BATTLE_POSITION_PLAYER;
        }

        protected override Vector3 GetSpinePosition()
        {
            return Vector3.zero;
        }

        protected override Vector3 GetMaskImagePosition()
        {
            return new Vector3(0f, 0.12f, 0f);
        }

        protected override Vector3 GetShieldPosition()
        {
            return new Vector3(2f, 1.7f, 0f);
        }

        protected override Vector3 GetLifeIconPosition()
        {
            return new Vector3(2f, 1.7f, -0.1f);
        }

        protected override string GetTextureName()
        {
            return "mt_Encampment_Chara_1";
        }

        protected override Quaternion GetMaskImageRotation()
        {
            return Quaternion.identity;
        }

        protected override Vector3 ConvertSpineScale(Vector3 originalScale)
        {
            return originalScale;
        }

        protected override int GetSpineSortingOrder()
        {
            return -1;
        }

        protected override int GetMaskSortingOrder()
        {
            return -1;
        }

        protected override int GetSkinId()
        {
            return GameMgr.GetIns().GetDataMgrIns().GetSkinId();
        }
    }
}
