using UnityEngine;
using Mono.Data.Sqlite;
using System.Data;
using System.IO;

public class DataManager : MonoSingletonPersistent<DataManager>
{
    // DB Connection
    public string DatabasePath;

    // DATA
    public AudioData Audio;
    public FeatureData Features;
    public TutorialAnimationData Animations;
    public QuestionData Questions;
    public StyleData Styles;
    public OcterCatagoryData OcterProducts;
    public MakeupToolData Tools;
    public MakeupColourData Colours;
    public TutorialTipData TutorialTips;
    public MakeupConsumableData Consumables;
    public GlossoryToolData Glossary;

    public UserData User;

    private IDbConnection _dbConnection;

    private void Awake()
    {
        _awake();
    }

    public void LoadData()
    {
        float startTime = Time.realtimeSinceStartup;

        Animations.LoadData();
        Audio.LoadAudio();

#if UNITY_ANDROID
        _initDBAndroid();
#else
        _initDB();
#endif

        Colours = new MakeupColourData();
        Colours.LoadColours(_dbConnection);
        OcterProducts = new OcterCatagoryData();
        OcterProducts.LoadData(_dbConnection);
        Tools = new MakeupToolData();
        Tools.LoadData(_dbConnection);
        Consumables = new MakeupConsumableData();
        Consumables.LoadData(_dbConnection);
        TutorialTips = new TutorialTipData();
        TutorialTips.LoadTips(_dbConnection);
        Glossary = new GlossoryToolData();
        Glossary.LoadData(_dbConnection);
        Styles = new StyleData();
        Styles.LoadData(_dbConnection);

        _dbConnection.Close();
        _dbConnection = null;

        Debug.Log("Database Loaded in : " + (Time.realtimeSinceStartup - startTime) + " Seconds!");

        // load user after. User generates look with colours
        // needs to be loaded from DB
        User = new UserData();
    }

    public void ClearData()
    {
        UserData.DeleteUserData();
    }

    private void _initDB()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            DatabasePath = Application.dataPath + "/Raw/Tutorials/" + DatabasePath;
        }
        else
        {
            DatabasePath = Application.streamingAssetsPath + "/Tutorials/" + DatabasePath;
        }

        string conn = "URI=file:" + DatabasePath;
        _dbConnection = new SqliteConnection(conn);

        _dbConnection.Open();
    }

    private void _initDBAndroid()
    {
        // DB for Android must be copied to persistent path
        string path = Application.persistentDataPath + "/" + DatabasePath;
        WWW reader = new WWW("jar:file://" + Application.dataPath + "!/assets/Tutorials/" + DatabasePath);
        Debug.Log("Extracting from jar at :: " + "jar:file://" + Application.dataPath + "!/assets/Tutorials/" + DatabasePath);
        while (!reader.isDone) { }

        // Save the data to path
        File.WriteAllBytes(path, reader.bytes);

        string conn = "URI=file:" + path;
        Debug.Log("Loading DB at :: " + conn);
        _dbConnection = new SqliteConnection(conn);

        _dbConnection.Open();
    }
}
