/*
 * Runs a native face tracker and feeds its results into the scene. Start parses per-vertex UVs
 * from a text asset, chooses platform config and license paths, copies bundled data files to
 * persistent storage and initializes the native plugin. While isTracking is set, Update grabs and
 * tracks a frame, sets the field of view of every child camera from the reported focal length, and
 * clears the AR overlays. When DrawMesh has enabled drawing, it also applies the tracked pose to
 * this transform and rebuilds the face and makeup meshes. It then binds a lazily created
 * power-of-two texture to the plugin. OpenCamera and CloseCamera drive the camera through the
 * current Android activity.
 */
using UnityEngine;
using System.IO;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.Assertions.Must;
using System;
using System.Diagnostics.Contracts;
using System.Globalization;

public class FaceTracker : MonoSingletonPersistent<FaceTracker> {
	
	public string ConfigFileEditor;
    /// <summary>
    /// Hidden from the Inspector but still serialized, and used as the config file name on iOS.
    /// </summary>
    [HideInInspector]
    public string ConfigFileIOS;
	public string ConfigFileAndroid;
    public string licenseFileName;

    /// <summary>
    /// Overwritten every tracked frame by _getCameraInfo and seeded by OpenCamera, so these
    /// defaults only matter before the first frame.
    /// </summary>
    public int ImageWidth = 360;
    public int ImageHeight = 480;
    /// <summary>
    /// Divides the power-of-two texture height in _refreshImage; it must not be zero, and for
    /// example 512 with a divider of 2 gives 256.
    /// </summary>
    public int HeightDivider = 1;
    public int TexWidth = 512;
    public int TexHeight = 512;

    private AndroidJavaObject androidCameraActivity;
    private AndroidJavaClass _unity;

    [Header("Camera Data")]
    public Material CameraViewMaterial;
    public GameObject Cameras;

    [Header("Tracking")]
    public Vector3 Translation;
    public Vector3 Rotation;

    [Header("AR Handlers")]
    public ArLookHandler ARMask;
    public FaceAR Face;
    public EyelinerAR Eyeliner;
    public EyeShadowAR EyeShadow;
    public LipstickAR Lipstick;
    public EyelashAR Eyelashes;

    [Header("Misc")]
    public TextAsset TexCoordinatesFile;
    
    private Texture2D _texture;
    private Vector2[] _modelTexCoords;

    /// <summary>
    /// Focal value reported by the plugin; together with the image aspect it sets each camera's
    /// field of view.
    /// </summary>
    private float _focus;
    private int _orientation;
    private int _currentOrientation;
    private bool _cameraOpen = false;
    /// <summary>
    /// Result of the last _track call; while it is zero, _refreshImage does not bind the texture.
    /// </summary>
    private int _trackerStatus;
    private bool _showMesh;
    private bool _showMakeup;

    public bool isTracking { get; private set; }

    void Awake()
    {
        _awake();
    }

    void Start()
    {
        _modelTexCoords = GetTextureCoordinates();

        Translation = new Vector3(0.0f, 0.0f, 0.0f);
        Rotation = new Vector3(0.0f, 0.0f, 0.0f);

        // Platforms other than iOS and Android leave both paths empty when they are passed to the
        // tracker.
        string config = string.Empty;
        string license = string.Empty;

        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                config = "Data/Raw/Visage Tracker/" + ConfigFileIOS;
                license = "Data/Raw/Visage Tracker/" + licenseFileName;
                break;

            case RuntimePlatform.Android:
                // Android reads from persistentDataPath, which is where _unzip copies the bundled
                // files before _initTracker runs.
                config = Application.persistentDataPath + "/" + ConfigFileAndroid;
                license = Application.persistentDataPath + "/" + licenseFileName;
                break;
        }

        _initializeTracker(config, license);
        _orientation = 0;
    }

    void Update()
    {
        if (isTracking)
        {
            _currentOrientation = 0;

            VisageTrackerNative._grabFrame();
            // Status is kept for _refreshImage, which binds the texture only when it is nonzero.
            _trackerStatus = VisageTrackerNative._track();

            VisageTrackerNative._getCameraInfo(out _focus, out ImageWidth, out ImageHeight);

            // A zero size means no frame info is available yet; returning here skips the division
            // below, the overlay updates and the texture refresh.
            if (ImageWidth == 0 || ImageHeight == 0)
            {
                return;
            }

            float aspectRatio = (float)ImageWidth / (float)ImageHeight;
            // fdiv grows with portrait images: at 360x480 the aspect is 0.75 and fdiv is 1.333,
            // while any landscape image gives 1.
            float fdiv = (ImageWidth > ImageHeight) ? 1.0f : 1.0f / aspectRatio;
            foreach (Camera camera in Cameras.GetComponentsInChildren<Camera>())
            {
                // Unity's fieldOfView is vertical and in degrees; with fdiv 1 and _focus 1 this
                // gives 2 × atan(1) = 90°.
                camera.fieldOfView = 2.0f * Mathf.Rad2Deg * Mathf.Atan(fdiv / _focus);
            }

            // Overlays are cleared every frame, so they stay empty whenever _showMesh is false.
            Face.Clear();
            Eyeliner.Clear();
            Lipstick.Clear();
            Eyelashes.Clear();
            EyeShadow.Clear();

            if (_showMesh)
            {
                // The pose is written straight into the public Translation and Rotation fields;
                // Quaternion.Euler reads Rotation as degrees.
                VisageTrackerNative._get3DData(out Translation.x, out Translation.y, out Translation.z, out Rotation.x, out Rotation.y, out Rotation.z);
                transform.localPosition = Translation;
                transform.rotation = Quaternion.Euler(Rotation);

                Face.UpdateMesh();
                // Makeup meshes update only when both the mesh and makeup flags are set; the face
                // mesh needs only _showMesh.
                if (_showMakeup)
                {
                    Eyeliner.UpdateMesh();
                    EyeShadow.UpdateMesh();
                    Eyelashes.UpdateMesh();
                    Lipstick.UpdateMesh();
                }
            }

            // The texture refresh runs even when the mesh is hidden, so the camera view keeps
            // updating.
            _refreshImage();
        }
    }

    /// <summary>
    /// showMakeup defaults to true, so DrawMesh(true) re-enables makeup as well.
    /// </summary>
    public void DrawMesh(bool show, bool showMakeup = true)
    {
        _showMesh = show;
        _showMakeup = showMakeup;
    }

    public void StartTracking()
    {
        isTracking = true;
    }

    public void StopTracking()
    {
        isTracking = false;
    }

    /// <summary>
    /// Needs androidCameraActivity, which is set in _initializeTracker, so call this only after
    /// Start. width and height seed ImageWidth and ImageHeight until the plugin reports real
    /// values.
    /// </summary>
    public void OpenCamera(int currDevice, int width, int height)
    {
        if (_cameraOpen) return;

        ImageWidth = width;
        ImageHeight = height;

        Cameras.gameObject.SetActive(true);

        // The camera is closed and reopened on the Android UI thread; _cameraOpen is set right
        // away, before the runnable has run.
        androidCameraActivity.Call(
            "runOnUiThread",
            new AndroidJavaRunnable(() =>
                {
                    androidCameraActivity.Call("closeCamera");
                    androidCameraActivity.Call("GrabFromCamera", width, height, currDevice);
                })
        );

        _cameraOpen = true;
    }

    /// <summary>
    /// Has no open-state guard, so closeCamera is sent even when no camera was opened.
    /// </summary>
    public void CloseCamera()
    {
        Cameras.gameObject.SetActive(false);
        androidCameraActivity.Call("closeCamera");
        _cameraOpen = false;
    }

    /// <summary>
    /// Reparses at once; arrays returned earlier by GetUVs are not updated.
    /// </summary>
    public void SetTexCoordinates(TextAsset textureCoords)
    {
        TexCoordinatesFile = textureCoords;
        _modelTexCoords = GetTextureCoordinates();
    }

    public Vector2[] GetUVs()
    {
        // Returns the array itself, so callers share it with this tracker.
        return _modelTexCoords;
    }

    /// <summary>
    /// Always returns true. The order matters: the data files must be copied before _initTracker
    /// opens the config.
    /// </summary>
    private bool _initializeTracker(string config, string license)
    {
        Shader unlitTexture = Shader.Find("Unlit/Texture");
        CameraViewMaterial.shader = unlitTexture;
     
        //native plugin initialization
        VisageTrackerNative._loadVisageVision();

        _unzip();

        // Fetches the current Android activity, which OpenCamera and CloseCamera call into.
        _unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        androidCameraActivity = _unity.GetStatic<AndroidJavaObject>("currentActivity");

        VisageTrackerNative._initTracker(config, license);

        return true;
    }

    private void _refreshImage()
    {
        if (_texture == null && isTracking)
        {
            // Rounds up to a power of two: 360 gives log2 ≈ 8.49, ceiling 9, so 512; 480 also
            // gives 512, and exact powers stay unchanged. The texture is created only once, so
            // later size changes do not resize it.
            TexWidth = Convert.ToInt32(Math.Pow(2, Math.Ceiling(Math.Log(ImageWidth) / Math.Log(2))));
            TexHeight = Convert.ToInt32(Math.Pow(2, Math.Ceiling(Math.Log(ImageHeight) / Math.Log(2)))) / HeightDivider;
            _texture = new Texture2D(TexWidth, TexHeight, TextureFormat.RGB24, false);
            // Fills the texture with black, so any area outside the camera image shows as black.
            Color[] AllBlack = _texture.GetPixels();
            for (int i = 0; i < AllBlack.Length; ++i)
            {
                AllBlack[i] = Color.black;
            }
            _texture.SetPixels(AllBlack);
            _texture.Apply(false);
        }

        if (_texture != null && isTracking && _trackerStatus != 0)
        {
            CameraViewMaterial.SetTexture("_MainTex", _texture);
            // Metal receives the native pointer itself, while other graphics APIs receive it cast
            // to an int.
            if (SystemInfo.graphicsDeviceVersion.StartsWith("Metal"))
            {
                VisageTrackerNative._bindTextureMetal(_texture.GetNativeTexturePtr());
            }
            else
            {
                VisageTrackerNative._bindTexture((int)_texture.GetNativeTexturePtr());
            }
        }
        
    }

    /// <summary>
    /// Copies each listed file from the APK's assets folder into persistentDataPath, recreating its
    /// subfolders.
    /// </summary>
    void _unzip()
    {
        string[] zippedFiles = { "candide3.fdp",  "candide3.wfm",  "jk_300.fdp",  "jk_300.wfm",   "Head Tracker.cfg", 
            "visage_powered.png", "warning.png",  
            "bdtsdata/FF/ff.dat",  "bdtsdata/LBF/lv",  "bdtsdata/LBF/pr.lbf", "bdtsdata/NN/fa.lbf",
            "bdtsdata/NN/fc.lbf","bdtsdata/LBF/pe/landmarks.txt",
            "bdtsdata/LBF/pe/W","bdtsdata/LBF/pe/lp11.bdf" ,"bdtsdata/LBF/ye/lp11.bdf",
            "bdtsdata/LBF/ye/W","bdtsdata/LBF/ye/landmarks.txt", "Visage_Release_Key.vlc"};

        string path = Application.persistentDataPath;

        string dataPath = "Visage Tracker";
        path = Application.persistentDataPath;

        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }

        foreach (string f in zippedFiles)
        {
            WWW reader = new WWW("jar:file://" + Application.dataPath + "!/assets/" + dataPath + "/" + f);
            // Spins until the request completes, so every copy finishes before tracker
            // initialization continues.
            do
            {
            }
            while (!reader.isDone);

            // A file that fails to load is logged and skipped, and the remaining files are still
            // copied.
            if (!string.IsNullOrEmpty(reader.error))
            {
                Debug.Log(reader.error);
                continue;
            }

            // For example, "bdtsdata/LBF/pe/W" creates bdtsdata, bdtsdata/LBF and bdtsdata/LBF/pe
            // under path, then writes W into the last folder.
            if (f.Contains("/"))
            {
                string[] directories = f.Split('/');
                string fileName = string.Empty;
                string currentDirectory = string.Empty;
                string newDirectory = path;
                for (int i = 0; i < directories.Length; i++)
                {
                    if (i == ((directories.Length) - 1))
                    {
                        fileName = directories[i];
                        break;
                    }

                    currentDirectory = directories[i];
                    newDirectory = newDirectory + "/" + currentDirectory;

                    if (!Directory.Exists(newDirectory))
                    {
                        Directory.CreateDirectory(newDirectory);
                    }

                }

                File.WriteAllBytes(("/" + newDirectory + "/" + fileName), reader.bytes);
            }
            else
            {
                File.WriteAllBytes(("/" + path + "/" + f), reader.bytes);
            }

            Debug.Log("File written " + f + "\n");
        }
    }

    /// <summary>
    /// Reads OBJ-style lines. Each "f" line gives triangle corners as vertex/UV index pairs, which
    /// are 1-based, and copies the UV into the slot for that vertex. For example, corner "3/7" sets
    /// coords[2] to vt[6]. Vertex indices must lie between 1 and 1024. Vertices that no face
    /// references keep (0,0), and a later face overwrites an earlier UV for the same vertex.
    /// </summary>
    private Vector2[] GetTextureCoordinates()
    {
        List<Vector3> v = new List<Vector3>();
        List<Vector2> vt = new List<Vector2>();

        Vector2[] coords = new Vector2[1024];

        string meshData = TexCoordinatesFile.text;
        string[] lines = meshData.Split(new string[] { "\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        foreach (string l in lines)
        {
            string[] words = l.Split(' ');

            if (words[0] == "v")
            {
                // The invariant culture keeps '.' as the decimal point whatever the device locale is.
                v.Add(new Vector3((float)double.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture)));
            }
            else if (words[0] == "vt")
            {
                vt.Add(new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)));
            }
            else if (words[0] == "f")
            {
                int[] v_ind = new int[3];
                int[] vt_ind = new int[3];

                // Only the first three corners are read, so faces are treated as triangles.
                for (int i = 1; i < 4; i++)
                {
                    v_ind[i - 1] = int.Parse(words[i].Split('/')[0]);
                    vt_ind[i - 1] = int.Parse(words[i].Split('/')[1]);
                }

                for (int j = 0; j < 3; j++)
                {
                    int v_iter = v_ind[j];
                    int vt_iter = vt_ind[j];

                    coords[v_iter - 1].x = vt[vt_iter - 1].x;
                    coords[v_iter - 1].y = vt[vt_iter - 1].y;
                }
            }
        }

        return coords;
    }
}
