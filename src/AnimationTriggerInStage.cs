/*
 * Applies the morph state of the handler's current stage to its mannequin mesh through one public
 * call; Start and Update are empty.
 */
using UnityEngine;

public class AnimationTriggerInStage : MonoBehaviour
{
    public MakeupHandler _MakeupHandler;

	void Start ()
    {
	
	}

	void Update ()
    {
	
	}

    public void UpdateMorphs()
    {
        _MakeupHandler._LookData._StageData[_MakeupHandler._StageNumber]._SetMorphState.UpdateMorphs(_MakeupHandler._MannequinMesh);
    }
}
