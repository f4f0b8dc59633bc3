/*
 * Serializable override: an on/off flag, off by default, and an index starting at 0.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PrevRTOverride
{
	public bool _Active = false;
	public int _JumpToIndex = 0;
}
