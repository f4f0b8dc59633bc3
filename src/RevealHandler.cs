/*
 * Drives a step's reveal animation on the mannequin material. StartAnimation first runs the
 * handler's false-eyelash and mascara routines for the current stage and step. It then puts the
 * step's sprite sheet and channel mask on the material and resets and plays the sprite-sheet
 * animator. The other methods pass init, time, stop and reset calls through to that animator.
 */
using UnityEngine;

[System.Serializable]
public class RevealHandler
{

	public MakeupHandler _MakeupHandler;

	[Header("Animator")]
	public AnimateSpriteSheet _SpriteSheetAnimator;


	[Header("RenderTextures")]
	public RenderTexture _BaseReveal;
	public RenderTexture _MetReveal;

	[Header("Fallback Textures")]
	public Texture2D _Black;
	public Texture2D _White;



	public void StartAnimation(Step step)
	{
		// These routines get the current stage and step numbers before the reveal textures are
		// swapped.
		_MakeupHandler._FalseELRoutine(_MakeupHandler._StageNumber, _MakeupHandler._StepNum);
		_MakeupHandler._UpdateMascara(_MakeupHandler._StageNumber, _MakeupHandler._StepNum);

		_MakeupHandler._MannequinBaseMat.SetTexture("_Reveal", step._SpriteSheet);
		_MakeupHandler._MannequinBaseMat.SetVector("_AnimChannel", step._ChannelRGBA);
		// The animator is reset before playing, so each step starts from its first frame.
		_SpriteSheetAnimator.Reset();
		_SpriteSheetAnimator.PlayAnimation(step);


	}
    public void InitAnimation(Step step)
    {
        _SpriteSheetAnimator.Init(step);
    }
    public void UpdateAnimation(float time)
    {
        _SpriteSheetAnimator.UpdateTime(time);
    }

	public void StopAnimation()
	{
		_SpriteSheetAnimator.StopAnimation();
	}

	/// <summary>
	/// This sets the same material values as StartAnimation but neither plays the animation nor
	/// runs the eyelash and mascara routines.
	/// </summary>
	public void ResetAnimation(Step step)
	{

		_MakeupHandler._MannequinBaseMat.SetTexture("_Reveal", step._SpriteSheet);
		_MakeupHandler._MannequinBaseMat.SetVector("_AnimChannel", step._ChannelRGBA);
		_SpriteSheetAnimator.Reset();
	}


}
