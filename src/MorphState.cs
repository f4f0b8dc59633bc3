/*
 * Serializable morph presets: UpdateMorphs finds each listed blend shape by name on the renderer's
 * shared mesh and sets it to its integer strength, and DisableAll sets the same shapes to 0. Names
 * not found on the mesh are skipped.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SetMorphState 
{

	public bool _Use = false;

	public bool _RevertAfterTime = false;
	public float _RevertTime = 0;
	public MorphTarget[] _MorphList;

	public void UpdateMorphs(SkinnedMeshRenderer _Target)
	{
		foreach(MorphTarget morph in _MorphList) 
		{
    		int morphIndex = _Target.sharedMesh.GetBlendShapeIndex(morph._Name);		
			if(morphIndex >= 0)
			{
				_Target.SetBlendShapeWeight(morphIndex, morph._Strength);
			}
		}
	}

	public void DisableAll(SkinnedMeshRenderer _Target)
	{
		foreach(MorphTarget morph in _MorphList) 
		{
    		int morphIndex = _Target.sharedMesh.GetBlendShapeIndex(morph._Name);		
			if(morphIndex >= 0)
			{
				_Target.SetBlendShapeWeight(morphIndex, 0);
			}
		}
	}
}

[System.Serializable]
public class MorphTarget
{
	public string _Name = "<Insert Name>";
	public int _Strength = 0;
}
