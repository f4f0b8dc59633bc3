/*
 * Asset listing the stages that make up one look, in array order.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LookName", menuName = "ZenroNex/Create Look", order = 1)]
public class LookData : ScriptableObject
{
    [Header("Stages In Look")]
    public StageData[] _StageData;

}
