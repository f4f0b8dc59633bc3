/*
 * Every fixed step, writes the four channel colours and the reveal switches into the first two
 * shared materials on _Handler's renderer. It also keeps the second material's _RevealMask offset
 * and scale equal to the first's. When a third material exists, its _Opacity is set from the
 * channel alphas.
 */
using UnityEngine;

public class MaterialValueSync : MonoBehaviour {
	public GameObject _Handler;
	Material _BaseMat;
	Material _MetallicMat;

	Material _NormalMat;

	[Header("Color values to sync")]
	public Color _ColorR = new Color(1, 0, 0, 0);
	public Color _ColorG = new Color(0, 1, 0, 0);
	public Color _ColorB = new Color(0, 0, 1, 0);
	public Color _ColorA = new Color(1, 1, 1, 0);

	[Header("Reveal Switches")]
	public Vector4 _BaseRevealSwitch = new Vector4(0,0,0,0);
	public Vector4 _MetRevealSwitch = new Vector4(0, 0, 0, 0);


	// Use this for initialization
	void Start () {
		
	}
	
	void FixedUpdate () {

		// The materials are read again each step and must include at least two slots. Because
		// these are shared materials, the changes reach every renderer that uses them.
		_BaseMat = _Handler.GetComponent<Renderer>().sharedMaterials[0];
		_MetallicMat = _Handler.GetComponent<Renderer>().sharedMaterials[1];

		//sync the colour values to the handler's materials
		_MetallicMat.SetColor("_ColorR", _ColorR);
		_BaseMat.SetColor("_ColorR", _ColorR);
		_MetallicMat.SetColor("_ColorG", _ColorG);
		_BaseMat.SetColor("_ColorG", _ColorG);
		_MetallicMat.SetColor("_ColorB", _ColorB);
		_BaseMat.SetColor("_ColorB", _ColorB);
		_MetallicMat.SetColor("_ColorA", _ColorA);
		_BaseMat.SetColor("_ColorA", _ColorA);

		// The second material copies the first material's mask placement, so both reveal over the
		// same area.
		_MetallicMat.SetTextureOffset("_RevealMask", _BaseMat.GetTextureOffset("_RevealMask"));
		_MetallicMat.SetTextureScale("_RevealMask", _BaseMat.GetTextureScale("_RevealMask"));

		_BaseMat.SetVector("_RevealSwitch", _BaseRevealSwitch);
		_MetallicMat.SetVector("_RevealSwitch", _MetRevealSwitch);

		if (_Handler.GetComponent<Renderer>().sharedMaterials.Length > 2)
		{
			_NormalMat = _Handler.GetComponent<Renderer>().sharedMaterials[2];

			// Later channels win: with R.a 0.5 and B.a 0.2, _Opacity ends at 0.2. If every alpha
			// is 0, _Opacity is left as it was.
			if (_ColorR.a > 0)
			{
				_NormalMat.SetFloat("_Opacity", _ColorR.a);
			}
			if (_ColorG.a > 0)
			{
				_NormalMat.SetFloat("_Opacity", _ColorG.a);
			}
			if (_ColorB.a > 0)
			{
				_NormalMat.SetFloat("_Opacity", _ColorB.a);
			}
			if (_ColorA.a > 0)
			{
				_NormalMat.SetFloat("_Opacity", _ColorA.a);
			}

		}



	}
}
