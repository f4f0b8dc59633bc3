using UnityEngine;

public class MenuCheck : MonoBehaviour {

	public MakeupHandler _MakeupHandler;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		// Called every frame.
		_MakeupHandler.CheckOtherMeshes();
	}
}
