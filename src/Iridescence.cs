/*
 * Holds a finish type and a detail texture that MaterialValue reads when it sets up its metallic
 * material.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Iridescence
{
	public enum _IridescenceType
    {
        Matte,
        Shimmer,
        Glitter
    }
	[Header("Glitter and Shimmer")]
	public _IridescenceType _EyeshadowType;
	[Space(10)]
	public Texture2D _DetailMap;

}
