using UnityEngine;

/// <summary>
/// Makes the mannequin blink while enabled: the blink shape closes the eyes every few seconds.
/// MakeupHandler turns it off for steps that need the eyes still.
/// </summary>
public class EyeController : MonoBehaviour
{
    public SkinnedMeshRenderer Mannequin;
    public string BlinkShape = "Blink";
    public float BlinkInterval = 4.0f;
    public float BlinkLength = 0.2f;

    private float _timer;

    void Update()
    {
        _timer += Time.deltaTime;
        if (_timer >= BlinkInterval + BlinkLength)
        {
            _timer = 0.0f;
        }
        _setBlink(_timer >= BlinkInterval ? 100.0f : 0.0f);
    }

    void OnDisable()
    {
        // The eyes are left open while the blink is off.
        _timer = 0.0f;
        _setBlink(0.0f);
    }

    private void _setBlink(float weight)
    {
        if (Mannequin == null || Mannequin.sharedMesh == null) return;
        int index = Mannequin.sharedMesh.GetBlendShapeIndex(BlinkShape);
        if (index >= 0)
        {
            Mannequin.SetBlendShapeWeight(index, weight);
        }
    }
}
