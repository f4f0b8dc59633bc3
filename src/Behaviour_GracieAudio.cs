/*
 * On entering the state, asks the persistent AudioManager to play the clips on the default layer
 * with AudioClear.all.
 */
using UnityEngine;

public class Behaviour_GracieAudio : StateMachineBehaviour
{

    public AudioClip[] Clips;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        MonoSingletonPersistent<AudioManager>.Instance.Play(Clips, AudioManager.LAYER_DEFAULT, AudioClear.all);
    }
}
