/*
 * Copies blendshape weights from one master skinned mesh to each slave mesh, matching shapes by
 * name. The copy runs on enable and, when _UpdateMorphs is set, every LateUpdate, which comes
 * after the frame's Update calls.
 */
using UnityEngine;

public class MannequinMorphSync : MonoBehaviour
{

	public SkinnedMeshRenderer _Master;

	public SkinnedMeshRenderer[] _Slave;

	public bool _UpdateMorphs;

	public int _Cooldown;

	void OnEnable()
	{
		_Cooldown = 0;
		UpdateMorphs();
	}


	// Update is called once per frame
	void LateUpdate()
	{
		if (_UpdateMorphs)
		{
			UpdateMorphs();
		}
	}


	void UpdateMorphs()
	{
		//Sync the blendshapes
		for (int j = 0; j <= _Slave.Length - 1; j++)
		{
			// Each master shape is searched for on every slave. Slave shapes with no master of the
			// same name keep their own weights.
			for (int i = 0; i <= _Master.sharedMesh.blendShapeCount - 1; i++)
			{

				for (int x = 0; x <= _Slave[j].sharedMesh.blendShapeCount - 1; x++)
				{
					if (_Slave[j].sharedMesh.GetBlendShapeName(x) == _Master.sharedMesh.GetBlendShapeName(i))
					{
						_Slave[j].SetBlendShapeWeight(x, _Master.GetBlendShapeWeight(i));
					}
				}
			}
		}
	}
}
