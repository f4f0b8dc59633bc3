/*
 * Toggles one blend shape between 0 and 100 and zeroes the other shapes in an index range, so no
 * other shape in that range stays on.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlendshapeButton : MonoBehaviour {

	public  SkinnedMeshRenderer _Target;
	public int _BlendShape;
	public int _SetLength;
	public int _SetStart;

	public void SetBlendshape(){
		// The loop bound is inclusive, so a start of 3 and a length of 2 clear indices 3 to 5.
		int end = _SetStart + _SetLength;

		if(_Target.GetBlendShapeWeight(_BlendShape) == 0f){
			_Target.SetBlendShapeWeight(_BlendShape, 100f);

			for(int i = _SetStart; i <= end; i++)
			{
				if(i != _BlendShape)
				{
					_Target.SetBlendShapeWeight(i, 0f);
				}
			}
		}
		else {
			_Target.SetBlendShapeWeight(_BlendShape, 0f);

			for(int i = _SetStart; i <= end; i++)
			{
				if(i != _BlendShape)
				{
					_Target.SetBlendShapeWeight(i, 0f);
				}
			}
		}
	}	
}
