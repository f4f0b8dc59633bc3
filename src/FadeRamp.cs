/*
 * Serializable fade settings for a material; _Fade is hidden from the Inspector, so it is not
 * edited there.
 */
using System;
using UnityEngine;

[System.Serializable]
public class FadeRamp
{
	public bool _Use = false;
	
	public Material _Mat;
	[HideInInspector]
	public float _Fade;
	public float _Speed;
	public bool _UseTint;
	public float _Max = 1.0f;
	public Texture2D _RampTx;
}
