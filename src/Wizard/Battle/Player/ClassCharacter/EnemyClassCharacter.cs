/*
 * Enemy-side settings for the shared class character: the tag "Enemy", the enemy board position
 * and the enemy skin id. The back panel, mask and spine are flipped so the character faces the
 * player, and the message bubble sits 0.3 below the captured position. Sorting orders are -2, one
 * below the player side's -1.
 */
using UnityEngine;
using Wizard.Battle.Resource;

namespace Wizard.Battle.Player.ClassCharacter
{
    public class EnemyClassCharacter : ClassCharacterBase
    {
        public EnemyClassCharacter(int classId, IBattleResourceMgr resourceMgr) : base(classId, resourceMgr) { }

        protected override Vector3 MessagePosition { get { return _initPosition + new Vector3(0f, -0.3f, 0f); } }

        protected override string GetTagName()
        {
            return "Enemy";
        }

        /// <summary>
        /// Ignores the incoming rotation and always returns the same flipped rotation.
        /// </summary>
        protected override Quaternion ConvertBackPanelRotation(Quaternion originalRotation)
        {
            return Quaternion.Euler(0f, -180f, 180f);
        }

        protected override Vector3 GetPosition()
        {
            return Global.CLASS_BATTLE_POSITION_ENEMY;
        }

        protected override Vector3 GetSpinePosition()
        {
            return new Vector3(0f, -0.4f, 0f);
        }

        protected override Vector3 GetMaskImagePosition()
        {
            return new Vector3(0f, 0.04f, 0f);
        }

        protected override Vector3 GetShieldPosition()
        {
            return new Vector3(1.86f, 0.48f, 0f);
        }

        protected override Vector3 GetLifeIconPosition()
        {
            return new Vector3(1.85f, 0.55f, -0.1f);
        }

        protected override string GetTextureName()
        {
            return "mt_Encampment_Chara_1_Rev";
        }

        protected override Quaternion GetMaskImageRotation()
        {
            return Quaternion.Euler(new Vector3(0, 0, 180));
        }

        protected override Vector3 ConvertSpineScale(Vector3 originalScale)
        {
            // Negating only x mirrors the spine horizontally; a prefab scale of (6.4, 6.4, 20.48)
            // becomes (-6.4, 6.4, 20.48).
            return new Vector3(-originalScale.x, originalScale.y, originalScale.z);
        }

        protected override int GetSpineSortingOrder()
        {
            return -2;
        }

        protected override int GetMaskSortingOrder()
        {
            return -2;
        }

        protected override int GetSkinId()
        {
            return GameMgr.GetIns().GetDataMgrIns().GetEnemySkinId();
        }
    }
}
