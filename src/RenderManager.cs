/*
 * Supplies item previews from two configured lists. SpriteList entries return a stored Texture2D,
 * and ObjectList entries are rendered live by their own camera into a RenderTexture. Awake indexes
 * the sprites by id and creates an empty render cache. For a render request, any colours are first
 * written into the object's materials. _setupRender then activates the object, destroys the
 * texture made earlier for the same id, and points the camera at a new square texture. A caller
 * holding an older texture for an id loses it on the next request for that id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RenderManager : MonoSingletonPersistent<RenderManager>
{
    public enum ERenderSize
    {
        Size128,
        Size512
    }
    public List<RenderObject> ObjectList;
    public List<SpriteObject> SpriteList;

    Dictionary<string, SpriteObject> _sprites;
    /// <summary>
    /// Latest RenderTexture issued for each ObjectId, kept so it can be destroyed when that id is
    /// rendered again.
    /// </summary>
    Dictionary<string, RenderTexture> _renders;

    private void Awake()
    {
        _awake();
        _sprites = new Dictionary<string, SpriteObject>();

        foreach (SpriteObject item in SpriteList)
        {
            // Dictionary.Add throws if two SpriteList entries share an ObjectId.
            _sprites.Add(item.ObjectId, item);
        }

        _renders = new Dictionary<string, RenderTexture>();
    }

    public bool IsSprite(string id)
    {
        return _sprites.ContainsKey(id);
    }

    public Texture2D GetSprite(string objectId)
	{
        SpriteObject spriteObject = SpriteList.FirstOrDefault(item => item.ObjectId == objectId);

		return spriteObject.Sprite;
	}

    public RenderTexture GetObjectRender(string objectId, ERenderSize renderSize)
    {
        RenderObject itemToEnable = ObjectList.FirstOrDefault(item => item.ObjectId == objectId);
        return _setupRender(itemToEnable, renderSize);
    }

    public RenderTexture GetObjectRender(string objectId, ERenderSize renderSize, Color[] colors)
    {
        RenderObject itemToEnable = ObjectList.FirstOrDefault(item => item.ObjectId == objectId);

        if (itemToEnable)
        {
            for (int i = 0; i < itemToEnable.MatsToColour.Length; i++)
            {
                if (itemToEnable.MatsToColour[i] != null)
                {
                    // Colours map to materials by index, and the last colour repeats when there
                    // are fewer colours. For example, 2 colours on 3 materials gives colours[0],
                    // colours[1], colours[1].
                    Color c = i < colors.Length ? colors[i] : colors[colors.Length - 1];
                    // The default AlphaOverride of -1 keeps the passed alpha; any value of 0 or
                    // above replaces it.
                    if(itemToEnable.AlphaOverride >= 0)
                    {
                        c.a = itemToEnable.AlphaOverride;
                    }

                    itemToEnable.MatsToColour[i].color = c;
                }
                else
                {
                    Debug.LogWarning("!!!!! WARNING !!!!! Material Reference Missing on " + objectId);
                }
            }
        }

        return _setupRender(itemToEnable, renderSize);
    }

    private RenderTexture _setupRender(RenderObject itemToEnable, ERenderSize renderSize)
    {
        if (itemToEnable != null)
        {
            itemToEnable.Object.SetActive(true);

            RenderTexture renderTex;
            _renders.TryGetValue(itemToEnable.ObjectId, out renderTex);

            if (renderTex != null)
            {
                // Only one texture per id stays alive: the previous one is destroyed before its
                // replacement is made.
                Destroy(renderTex);
            }
            else
            {
                // A first-time id gets its entry here; the assignment below stores the real
                // texture.
                _renders.Add(itemToEnable.ObjectId, null);
            }

            renderTex = SetupRenderTexture(renderSize);
            _renders[itemToEnable.ObjectId] = renderTex;
            itemToEnable.GetComponent<RenderObject>().RenderCam.targetTexture = renderTex;

            return renderTex;
        }

        return null;
    }

    private RenderTexture SetupRenderTexture(ERenderSize renderSize)
    {
        // Any size other than Size512 gives 128x128. Both sizes use a 24-bit depth buffer and
        // ARGB32.
        return renderSize != ERenderSize.Size512 ? new RenderTexture(128, 128, 24, RenderTextureFormat.ARGB32) :
                                                   new RenderTexture(512, 512, 24, RenderTextureFormat.ARGB32);
    }

}
