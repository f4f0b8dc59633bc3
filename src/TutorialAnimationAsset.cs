/*
 * Assets describing one tutorial animation: IDs linking it to a stage, step and morph, speed,
 * delay, camera, the object to animate, and an ordered list of mesh vertices with per-point
 * changes, plus two small serializable helper types.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "Data/Animation", order = 0)]
public class TutorialAnimationAsset : ScriptableObject
{
    public string ID;
    public string Name;
    public string StageID;
    public string StepID;
    public string MorphID;
    public float MorphValue;
    public AnimationType AnimType;
    public AnimationCamera CameraPos;
    public float BaseSpeed;
    public float DelayedStart;
    public GameObject ObjectToAnimate;
    public Vector3 StartingRotation;
    public bool HasStaticObject = false;

    /// <summary>
    /// Appended to by VertexFinder.FindVertexEditor; AnimationBuilder.GetLastPoint reads the last
    /// entry.
    /// </summary>
    public List<VertexData> Points;
    public StaticAnimationObject StaticObject;

	public bool IsNonMannequinAnimation;
	public GameObject ProductAnim;

    public bool NoMirrorPause;



}

[System.Serializable]
public class StaticAnimationObject
{
    public VertexData Vertex;
    public GameObject Object;
}

[System.Serializable]
public class NonMannequinAnimationData
{
    public string ObjectID;
	public string IdleObjectID;
    public GameObject AnimationPrefab;
}
