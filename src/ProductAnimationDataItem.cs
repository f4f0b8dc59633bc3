/*
 * Serializable pairing of an ID with the object used for its animation.
 */
using System;
using UnityEngine;

[Serializable]
public class ProductAnimationDataItem {
    public string ID;

    public GameObject AnimationObject;
}
