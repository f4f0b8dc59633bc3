/*
 * On leaving this state machine, plays "Camera_Pan_New" on the main camera's Animator when a main
 * camera exists.
 */
using UnityEngine;

public class Behaviour_CameraPan : StateMachineBehaviour
{
	
	public override void OnStateMachineExit (Animator animator, int stateMachinePathHash)
	{
		base.OnStateMachineExit (animator, stateMachinePathHash);

        if(Camera.main) Camera.main.GetComponent<Animator>().Play("Camera_Pan_New");
	}
	
	
}
