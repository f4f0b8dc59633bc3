using UnityEngine;

public class RevealHandler1 : MonoBehaviour {


	MakeupHandler _MakeupHandler;


	//list of sprite sheets to be used in all levels, must match the level data
	[Header("Sprite Sheets")]
	public Texture2D[] _SpriteSheets;


	//store the copies of the reaveal textures
	public RenderTexture _BaseReveal;
	public RenderTexture _MetReveal;

	//used to duplicate the final color render texture.
	[Header("Clone RenderTexture")]
	public Material _CloneMat;
	public Material _MannikinBaseMat;



	// Use this for initialization
	void Start()
	{
		// Needs a MakeupHandler on the same GameObject before any copy runs.
		_MakeupHandler = GetComponent<MakeupHandler>();
	}

	// Update is called once per frame
	void Update()
	{

	}


	/// <summary>
	/// index must be a valid index into _SpriteSheets.
	/// </summary>
	public void SetSpriteSheet(int index)
	{
		_MannikinBaseMat.SetTexture("_Reveal", _SpriteSheets[index]);
	}




	/// <summary>
	/// Each copy sets _OriginalRT just before its own blit because the two copies share _CloneMat.
	/// </summary>
	public void CopyRenderTexture(RenderTexture _BaseRT, RenderTexture _MetRT)
	{

		_BaseReveal.DiscardContents();
		_CloneMat.SetTexture("_OriginalRT", _BaseRT);
		//Copy the _BaseRT to the baseReveal
		Graphics.Blit(_BaseRT, _BaseReveal, _CloneMat);

		_MetReveal.DiscardContents();
		_CloneMat.SetTexture("_OriginalRT", _MetRT);
		//Copy the _MetRT to the metReveal
		Graphics.Blit(_MetRT, _MetReveal, _CloneMat);


		//sending the render texture to the mannequin mat to show the textued mannequin
		_MakeupHandler._MannequinBaseMat.SetTexture("_BaseReveal", _BaseReveal);
		_MakeupHandler._MannequinBaseMat.SetTexture("_MetReveal", _MetReveal);

	}





}
