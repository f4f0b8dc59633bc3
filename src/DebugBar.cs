using UnityEngine;
using UnityEngine.UI;

public class DebugBar : MonoBehaviour
{
    public Text BuildNumber;
    public Button ClearData;


    //make sure this debug bar never runs when not in debug.
    private void Awake()
    {
        if (Debug.isDebugBuild == false)
        {
            gameObject.SetActive(false);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        //place the build number in to the debug area.
        BuildNumber.text = "Version Number : " +  Application.version;

    }
}
