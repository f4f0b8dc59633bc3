using UnityEngine;

/// <summary>
/// The loading overlay UIManager shows while data loads or a request runs.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
