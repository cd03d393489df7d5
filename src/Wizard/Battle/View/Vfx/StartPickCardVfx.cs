/*
 * Base sequence for card play vfx. It gives subclasses a step that holds the sequence until the
 * card view reports that the card is queued to be played.
 */
using System.Collections;
using UnityEngine;
using Wizard.Battle.Resource;

namespace Wizard.Battle.View.Vfx
{
    public class StartPickCardVfx : SequentialVfxPlayer
    {
        protected class WaitUntilCardIsInPlayQueueVfx : VfxBase
        {
            BattleCardView _cardView;
            public WaitUntilCardIsInPlayQueueVfx(BattleCardView cardView)
            {
                _cardView = cardView;
            }

            public override void Play()
            {
                if (_cardView.isCardQueuedToBePlayed)
                {
                    IsEnd = true;
                }
                else
                {
                    // If the card is not yet queued, a coroutine checks once per frame and marks
                    // the step finished when the flag turns true. If the flag never turns true,
                    // the step never finishes.
                    BattleCoroutine.GetInstance().StartCoroutine(Wait());
                }
            }
            IEnumerator Wait()
            {
                while (!_cardView.isCardQueuedToBePlayed)
                {
                    yield return null;
                }
                IsEnd = true;
            }
        }
    }
}
