/*
 * On leaving its animator state, re-arms the PlayerAttack found on the animator's parents.
 */
using UnityEngine;

public class EnableAttack : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponentInParent<PlayerAttack>().EnableAttack();
    }
}
