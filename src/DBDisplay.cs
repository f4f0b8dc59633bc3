/*
 * Component holding a reference to a UI Text; it defines no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class DBDisplay : MonoBehaviour
{

    public Text testingDisplay;

}
