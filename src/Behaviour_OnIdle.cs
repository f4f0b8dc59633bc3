/*
 * On entering the state, calls OnIdle on the persistent GracieAnimationController, skipping the
 * call when no instance exists.
 */
using UnityEngine;

public class Behaviour_OnIdle : StateMachineBehaviour
{

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
        if(MonoSingletonPersistent<GracieAnimationController>.Instance) MonoSingletonPersistent<GracieAnimationController>.Instance.OnIdle();
    }


}
