/*
 * Moves an arrow head halfway toward a fixed target point and tilts it according to the remaining
 * offset, as one step that finishes within its single Play call.
 */
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
    public class AttackArrowMoveVfx : VfxBase
    {
        private readonly Vector3 _pos;
        private readonly GameObject _arrowHead;
        private readonly BattleMgrBase _battleMgr;

        public AttackArrowMoveVfx(BattleMgrBase battleMgr, GameObject arrowHead, Vector3 Pos)
        {
            _pos = Pos;
            _arrowHead = arrowHead;
            _battleMgr = battleMgr;
        }

        public override void Play()
        {
            MoveArrow(_arrowHead);
            IsEnd = true;
        }

        /// <summary>
        /// arrowを移動する
        /// </summary>
        private void MoveArrow(GameObject arrowHead)
        {
            // The offset is taken from the arrow's current position, so each step covers half the
            // remaining distance: from x=0 toward a target at x=4 it lands at x=2.
            var vector = _pos - arrowHead.transform.position;
            // Rotation comes from the offset before the move: the vertical offset tilts around x
            // and the horizontal offset around y, each at 100 degrees per unit.
            arrowHead.transform.rotation = Quaternion.Euler(vector.y * 100, vector.x * (-100), 0);
            arrowHead.transform.position += vector*0.5f;
        }
    }
}
