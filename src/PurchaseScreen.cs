/*
 * Declares an empty MonoBehaviour component with no fields or behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class PurchaseScreen : MonoBehaviour {
}
