/*
 * Plays an opponent draw as three registered steps in order: hide the drawn cards' meshes, start
 * every card's Draw toward a spread-out horizontal offset, then clear each card's on-draw flag.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Wizard.Battle.View.Vfx;

/// <summary>相手がカードをドローする際のVfxを生成します。</summary>
public class OpponentDrawCardVfx : SequentialVfxPlayer
{
    /// <summary>コンストラクタ</summary>
    public OpponentDrawCardVfx(IEnumerable<BattleCardBase> drawCards)
    {
        Register(HandViewBase.CreateHideCardMeshesVfx(drawCards));
        Register(MoveSpinVfx(drawCards));
        Register(InstantVfx.Create(() =>
        {
            foreach (var drawCard in drawCards)
            {
                drawCard.SetOnDraw(false);
            }
        }));
    }

    /// <summary>カードを引くときに敵のデッキの位置から移動し、回転するVfx</summary>
    private VfxBase MoveSpinVfx(IEnumerable<BattleCardBase> drawCards)
    {
        const float rLength = 800f;
        var moveVfx= new ParallelVfxPlayer();
        for (int i = 0, c = drawCards.Count(); i < c; i++)
        {
            // Offsets are centred on zero and widen with the count: for 2 cards, (0 + 200 - 400) x
            // 0.7 = -140 and (400 + 200 - 400) x 0.7 = 140.
            var xpos = (rLength / c * i + (rLength / drawCards.Count() * 0.5f) - rLength * 0.5f) * (0.5f + drawCards.Count() * 0.1f);
            moveVfx.Register(drawCards.ToList()[i].Draw(new Vector3(xpos,0,0)));
        }
        return moveVfx;
    }
}
