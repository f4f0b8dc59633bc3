/*
 * Serializable settings for one false-eyelash mask: which of eight regions it targets, a delay, a
 * use switch and a channel vector.
 */
using System;
using UnityEngine;

[System.Serializable]
public class FalseEyelashes
{
	public enum _EyelashTarget
    {
        TopLeft,
        TopMiddleLeft,
        TopMiddleRight,
        TopRight,
        BottomLeft,
        BottomMiddleLeft,
        BottomMiddleRight,
        BottomRight
    }
	public _EyelashTarget _FalseEyelashType;

	public Texture2D _FalseElMask;
	public float _Delay;
	public bool _Use = false;

	public Vector4 _SetChannel;
}
