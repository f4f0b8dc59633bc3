/*
 * Serializable changes one path point can carry: jump, pause, speed, animation, rotation and
 * offset, plus a stored inspector toggle.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimationData
{
    public bool Jump;
    public float PauseTime;
    public float SpeedChange;
	public string AnimationChange;
    public Vector3 RoationChange;
    public Vector3 OffsetChange;
    [SerializeField]
    private bool _showData;


    public void OnInspector()
    {
    }
}
