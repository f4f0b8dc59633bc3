using UnityEngine;

public class TestBlit : MonoBehaviour
{
    //used to test the shaders that in use by the system in a easy to overwrite environment. 

    public RenderTexture testRT;
    public Texture holder;

    public Material mat;

    public bool clear;

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Either redraws every frame or only discards, so the target keeps no stable contents
        // while clear is set.
        if (clear == false)
        {
            testRT.DiscardContents();
            Graphics.Blit(holder, testRT, mat);
        }

        if (clear == true)
        {
            testRT.DiscardContents();
        }



    }
}
