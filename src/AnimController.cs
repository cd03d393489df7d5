/*
 * Keeps the Animator's isAttack bool true while the Z key is held and false otherwise, sending the
 * value every frame.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class AnimController : MonoBehaviour
{
    Animator     animator;
    private int  Attack;

    void Start ()
    {
        animator = GetComponent<Animator>();

        // Hashing the parameter name once lets each frame's SetBool skip the string lookup.
        Attack   = Animator.StringToHash("isAttack");
    }

    void Update ()
    {
        if (Input.GetKey(KeyCode.Z)) {
            // Attackフラグをtrueに設定
            animator.SetBool(Attack, true);
        } else {
            animator.SetBool(Attack, false);
        }
    }
}
