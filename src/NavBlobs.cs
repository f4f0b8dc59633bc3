using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of dots, one per option or step, with the current one highlighted. Next and Prev wrap
/// around, as the options they follow do.
/// </summary>
public class NavBlobs : MonoBehaviour
{
    public Image BlobTemplate;
    public Color ActiveColour = Color.white;
    public Color InactiveColour = new Color(1.0f, 1.0f, 1.0f, 0.4f);

    private List<Image> _blobs = new List<Image>();
    private int _index;

    public void InitBlobs(int count)
    {
        BlobTemplate.gameObject.SetActive(false);
        _blobs.ForEach(blob => Destroy(blob.gameObject));
        _blobs.Clear();

        for (int i = 0; i < count; i++)
        {
            Image blob = Instantiate(BlobTemplate, transform);
            blob.gameObject.SetActive(true);
            _blobs.Add(blob);
        }

        _index = 0;
        _highlight();
    }

    public void NextBlob()
    {
        if (_blobs.Count == 0) return;
        _index = (_index + 1) % _blobs.Count;
        _highlight();
    }

    public void PrevBlob()
    {
        if (_blobs.Count == 0) return;
        _index = (_index - 1 + _blobs.Count) % _blobs.Count;
        _highlight();
    }

    private void _highlight()
    {
        for (int i = 0; i < _blobs.Count; i++)
        {
            _blobs[i].color = i == _index ? ActiveColour : InactiveColour;
        }
    }
}
