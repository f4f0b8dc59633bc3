/*
 * Animator state behaviour that, each time its state exits, asks the UI manager, when one exists,
 * to show the next UI.
 */
using UnityEngine;

public class Behaviour_ShowNextUI : StateMachineBehaviour 
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);
        if(MonoSingletonPersistent<UIManager>.Instance)
        {
            MonoSingletonPersistent<UIManager>.Instance.ShowNext(); 
        }
    }
}
