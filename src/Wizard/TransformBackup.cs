/*
 * Saves a transform's parent, local position, local scale and layer, so that Restore can put them
 * back later.
 */
using UnityEngine;

namespace Wizard
{
    // Transform一時退避保持用クラス
    internal class TransformBackup
    {
        public Transform backup_parent
        {
            get;
            private set;
        }

        public Vector3 backup_pos
        {
            get;
            private set;
        }

        public Vector3 backup_scale
        {
            get;
            private set;
        }

        public int backup_layer
        {
            get;
            private set;
        }

        private bool isSaved = false;

        public void Save(Transform trans)
        {
            this.backup_parent = trans.parent;
            this.backup_pos = trans.localPosition;
            this.backup_scale = trans.localScale;
            this.backup_layer = trans.gameObject.layer;
            this.isSaved = true;
        }

        public void Restore(Transform trans)
        {
            // The parent is restored first because reparenting changes local values to keep the
            // world position. The saved local position and scale are then applied under the
            // original parent.
            trans.parent = this.backup_parent;
            trans.localPosition = this.backup_pos;
            trans.localScale = this.backup_scale;
            trans.gameObject.layer = this.backup_layer;
        }
    }
}
