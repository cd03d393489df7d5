/*
 * Drops a card onto the field with iTween in one instant step. The card's local z is moved to 0
 * with a bouncing ease over 0.5 seconds. At the same time the card rotates to a random tilt and
 * then back to flat.
 */
using System;
using UnityEngine;
using Cute;
using Wizard.Battle.View;

namespace Wizard.Battle.View.Vfx
{
    public class FallToGroundVfx : SequentialVfxPlayer
    {
        public FallToGroundVfx(GameObject cardGameObject)
        {
            Register(InstantVfx.Create(() =>
            {
                // Each of the x and y angles is Random.value times 40 minus 20, so it falls
                // between -20 and 20 degrees; for a value of 0.75 the angle is 10.
                var randomRange = new Vector3(
                                    UnityEngine.Random.value * 40f - 20f,
                                    UnityEngine.Random.value * 40f - 20f,
                                    0
                                  );
                iTween.MoveTo(
                    cardGameObject,
                    iTween.Hash(
                        "z", 0f,
                        "time", 0.5f,
                        "islocal", true,
                        "easetype", iTween.EaseType.easeOutBounce
                        )
                    );
                iTween.RotateTo(
                    cardGameObject,
                    iTween.Hash(
                        "rotation", randomRange,
                        "time", 0.2f,
                        "easetype", iTween.EaseType.easeInQuad
                        )
                    );
                // The 0.2-second delay equals the tilt's duration, so the elastic return to zero
                // starts as the tilt ends and finishes 0.7 seconds after the start.
                iTween.RotateTo(
                    cardGameObject,
                    iTween.Hash(
                        "rotation", Vector3.zero,
                        "time", 0.5f,
                        "delay", 0.2f,
                        "easetype", iTween.EaseType.easeOutElastic
                        )
                    );
            }));
        }
    }
}
