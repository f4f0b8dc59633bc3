using UnityEngine;

/// <summary>
/// Controls the alpla that may be set to an override.
/// </summary>
public class ARAlphaOverride : MonoBehaviour
{
    public ARColorInput[] _ARColourInput;
    /// <summary>
    /// Sets the style, Set in the OnSelect event on the custom button prop.
    /// </summary>
    /// <param name="style"></param>
    public void SetStyle(string style)
    {
        foreach (ARColorInput item in _ARColourInput)
        {
            // An empty list leaves the index alone, and ARColorInput then skips the override
            // entirely.
            if (item._ARAlphaList.Length > 0)
            {
                // When several assets share a style name the first match wins. When none matches,
                // the index stays at its previous value.
                for (int i = 0; i < item._ARAlphaList.Length; i++)
                {
                    if (item._ARAlphaList[i]._StyleName == style)
                    {
                        item._ArAlphaIndex = i;
                        break;
                    }
                }
            }
        }
    }
}
