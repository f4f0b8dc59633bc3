/*
 * Drives the face tracker and the AR make-up code through their public members and checks what
 * they leave behind: meshes, material colours, texture offsets, callbacks and log lines. The
 * tracker never finds a face, so tests feed it fixed feature points and a face model through
 * VisageTrackerNative's test hooks. They then read what the generators, FaceTracker and the mask
 * builders make of them. Most tests start the app as a returning user and advance it with App.Run,
 * since builds and camera switches finish only as the player loop runs. Most also end by asserting
 * that the loop raised no exception.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ARTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this runs before every one; the tracker's given
    /// points and face model are static and would otherwise carry over from an earlier test.
    /// </summary>
    public ARTests() { VisageTrackerNative.ClearFeaturePointsForTest(); }

    /// <summary>
    /// Gives each group.index its own position: z differs by group and x by index within a group,
    /// so no two of the 180 points given meet. For example P(3, 12) is (0.03 + 0.036, 0.024 -
    /// 0.003, 0.1003) = (0.066, 0.021, 0.1003), the point the eyeliner and shadow checks below
    /// measure from.
    /// </summary>
    static Vector3 P(int group, int index) { return new Vector3(group * 0.01f + index * 0.003f, index * 0.002f - group * 0.001f, 0.1f + group * 0.0001f); }

    /// <summary>The tracker's points, as only a test may give them: each group.index at its own place.</summary>
    static void GivePoints()
    {
        // Covers groups 1 to 15 and indices 1 to 12; the tracker's lookups do not find a point
        // outside this range, and that point's slot in the caller's buffer keeps whatever it held.
        for (int g = 1; g <= 15; g++)
            for (int i = 1; i <= 12; i++)
            {
                var p = P(g, i);
                VisageTrackerNative.SetFeaturePointsForTest(g, i, p.x, p.y, p.z);
            }
    }

    static void AssertNear(Vector3 expected, Vector3 actual)
    {
        // Compares by distance with a 1e-5 tolerance rather than exactly, since the generators add
        // offsets to the given points and float rounding can shift the last digits.
        Assert.True((expected - actual).magnitude < 1e-5f, "expected " + expected + " got " + actual);
    }

    /// <summary>Starts as a returning user, who waits at the start menu.</summary>
    static void Start()
    {
        // App.StartReturningUser runs the app once as a new user in a fresh temporary folder,
        // saves the user as returning and starts again on that save.
        App.StartReturningUser();
    }

    static void SwitchCamera(CameraController.CameraState from)
    {
        // The state is set first because TutorialComplete.SwitchCamera acts on the current one:
        // from MannequinFull the tracker starts and its cameras show, from VisageFull it stops and
        // they hide, as the first test asserts.
        CameraController.Instance.SetState(from);
        UIManager.Instance.TutorialComplete.SwitchCamera();
    }

    [Fact]
    public void TrackerStaysBehindItsLicenceWhileTheCameraRuns()
    {
        Start();
        var tracker = FaceTracker.Instance;
        // _initTracker writes this line, so finding it shows the tracker was initialised during
        // start-up even though _track answers 0 for every frame.
        Assert.Contains(Debug.Lines, l => l.Contains("no licence key file"));
        Assert.Equal("Unlit/Texture", tracker.CameraViewMaterial.shader.name);

        SwitchCamera(CameraController.CameraState.MannequinFull);
        App.Run(0.5f);
        // isTracking shows the tracker was started, not that a face was found: the native status
        // stays 0 throughout.
        Assert.True(tracker.isTracking);
        Assert.True(tracker.Cameras.activeSelf);
        // 640x480 from the camera, focus 3: 2·atan(1/3) in degrees.
        Assert.Equal(36.8699f, CameraController.Instance.VisageCamera.fieldOfView, 3);
        // The texture sizes are the powers of two at or above the 640x480 camera size: 1024 for
        // 640 and 512 for 480.
        Assert.Equal(1024, tracker.TexWidth);
        Assert.Equal(512, tracker.TexHeight);
        // No face is ever tracked, so no frame reaches the view.
        Assert.Null(tracker.CameraViewMaterial.GetTexture("_MainTex"));

        SwitchCamera(CameraController.CameraState.VisageFull);
        App.Run(0.5f);
        Assert.False(tracker.isTracking);
        Assert.False(tracker.Cameras.activeSelf);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    /// <summary>Runs the test's body on a device whose locale writes decimals with a comma.</summary>
    static void OnCommaLocale(Action body)
    {
        // Saves the current culture so the finally block can restore it even when an assertion
        // throws; a later test on the same thread would otherwise run with comma decimals.
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try { body(); }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void DrawMeshBuildsTheFaceAndMakeupMeshesFromTheTrackersPoints() { OnCommaLocale(_drawMesh); }

    static void _drawMesh()
    {
        Start();
        var tracker = FaceTracker.Instance;
        GivePoints();
        // A single triangle whose three vertices sit at the origin, on x and on y, so the face
        // mesh's vertices and triangles can be checked by index.
        VisageTrackerNative.SetFaceModelForTest(new float[] { 0, 0, 0, 1, 0, 0, 0, 1, 0 }, new[] { 0, 1, 2 });
        // The text lists three vertices, three texture coordinates and one face whose a/b pairs
        // join vertex a to coordinate b. The test runs under de-DE, so its dotted decimals must
        // still parse as 0.25 and 0.5 for the uv checks below to hold.
        tracker.SetTexCoordinates(new TextAsset("v 0 0 0\nv 1 0 0\nv 0 1 0\nvt 0.25 0.5\nvt 0.75 0.5\nvt 0.5 1\nf 1/2 2/3 3/1\n"));
        SwitchCamera(CameraController.CameraState.MannequinFull);

        // The make-up vertex counts match those _generators gets from each generator's raw model
        // for the same points: 108, 126, 220 and 100.
        tracker.DrawMesh(true);
        App.Run(0.2f);
        var face = tracker.Face.GetComponent<MeshFilter>().mesh;
        Assert.Equal(new[] { 0, 1, 2 }, face.triangles);
        Assert.Equal(new Vector3(1, 0, 0), face.vertices[1]);
        // The face 1/2 2/3 3/1 gives vertex 1 coordinate 2 (0.75, 0.5), vertex 2 coordinate 3
        // (0.5, 1) and vertex 3 coordinate 1 (0.25, 0.5), so uv follows the vertex order, not the
        // vt order.
        Assert.Equal(new[] { new Vector2(0.75f, 0.5f), new Vector2(0.5f, 1f), new Vector2(0.25f, 0.5f) }, face.uv);
        Assert.Equal(108, tracker.Eyeliner.GetComponent<MeshFilter>().mesh.vertexCount);
        Assert.Equal(126, tracker.EyeShadow.GetComponent<MeshFilter>().mesh.vertexCount);
        Assert.Equal(220, tracker.Eyelashes.GetComponent<MeshFilter>().mesh.vertexCount);
        Assert.Equal(100, tracker.Lipstick.GetComponent<MeshFilter>().mesh.vertexCount);

        // With the second argument false the face keeps its 3 vertices but the lipstick mesh is
        // emptied; face is the mesh object read above, so its counts show that object being
        // changed in place.
        tracker.DrawMesh(true, false);
        App.Run(0.1f);
        Assert.Equal(3, face.vertexCount);
        Assert.Equal(0, tracker.Lipstick.GetComponent<MeshFilter>().mesh.vertexCount);
        tracker.DrawMesh(false);
        App.Run(0.1f);
        Assert.Equal(0, face.vertexCount);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void GeneratorsKeepTheirTopologyAndPlaceVerticesFromTheFeaturePoints() { OnCommaLocale(_generators); }

    /// <summary>
    /// Runs without starting the app: the generators read the given points straight from the
    /// tracker, and each model is checked as soon as it is built.
    /// </summary>
    static void _generators()
    {
        GivePoints();
        // Each entry keeps a model's name, vertices, triangles, uvs and the count tc its generator
        // returned, for the checks after all four are built.
        var models = new List<Tuple<string, Vector3[], int[], Vector2[], int>>();
        Vector3[] v; int[] t; Vector2[] uv; int vc, tc, uvc;

        // The offsets checked below match these values: v[0] sits WingLength (0.01) left of P(3,
        // 12) and WingUpDown plus Thickness (0.002 + 0.0015 = 0.0035) above it, and v[104] sits
        // PointLength (0.003) left of it.
        var liner = new EyelinerGenerator { Thickness = 0.0015f, PointLength = 0.003f, WingLength = 0.01f, WingUpDown = 0.002f };
        liner.GetRawModel(out v, out vc, out t, out tc, out uv, out uvc);
        models.Add(Tuple.Create("liner", v, t, uv, tc));
        // The first line's start on the curve, its wing tip above and out, its point beyond.
        AssertNear(P(3, 12), v[25]);
        AssertNear(P(3, 12) + new Vector3(-0.01f, 0.0035f, 0), v[0]);
        AssertNear(P(3, 12) + new Vector3(-0.003f, 0, 0), v[104]);

        var shadow = new EyeShadowGenerator();
        shadow.GetRawModel(out v, out vc, out t, out tc, out uv, out uvc);
        models.Add(Tuple.Create("shadow", v, t, uv, tc));
        AssertNear(P(3, 8), v[0]);
        // The shadow's v[9] is EdgeWidth left of P(3, 12), using the generator's own default
        // because none is set here.
        AssertNear(P(3, 12) + new Vector3(-shadow.EdgeWidth, 0, 0), v[9]);

        // The tracker's points as they are, x mirrored: in the camera's space and in the image.
        Assert.Equal(new Vector3(-P(3, 8).x, P(3, 8).y, P(3, 8).z), VisageHelper.GetFeaturePoints3D(new[] { 3, 8 })[0]);
        // The 2D point is the 3D one without z, since the tracker copies x and y of each found
        // point. With P(3, 8) = (0.054, 0.013, 0.1003), both give x -0.054 and y 0.013.
        Assert.Equal(new Vector2(-P(3, 8).x, P(3, 8).y), VisageHelper.GetFeaturePoints2D(new[] { 3, 8 })[0]);

        var lashes = new EyelashesGenerator();
        lashes.GetRawModel(out v, out vc, out t, out tc, out uv, out uvc);
        models.Add(Tuple.Create("lashes", v, t, uv, tc));
        AssertNear(P(3, 8), v[0]);
        // As with the shadow, WingWidth is the generator's default.
        AssertNear(P(3, 12) + new Vector3(-lashes.WingWidth, 0, 0), v[10]);

        var lips = new LipStickGenerator { EdgeWidth = 0.005f, UpperLipThickness = 0.001f };
        lips.GetRawModel(out v, out vc, out t, out tc, out uv, out uvc);
        models.Add(Tuple.Create("lips", v, t, uv, tc));
        // The lip outline's first vertex is EdgeWidth 0.005 left of P(8, 4), and v[24] is the same
        // distance right of P(8, 3).
        AssertNear(P(8, 4) + new Vector3(-0.005f, 0, 0), v[0]);
        AssertNear(P(8, 3) + new Vector3(0.005f, 0, 0), v[24]);
        // uvc equals the 100 vertices: one texture coordinate for each.
        Assert.Equal(100, uvc);

        // For each model the first number is its vertex count and the second the tc its generator
        // returned. The loop also checks one uv per vertex, every triangle index inside the vertex
        // array and every uv inside the unit square.
        var expected = new Dictionary<string, int[]> { { "liner", new[] { 108, 104 } }, { "shadow", new[] { 126, 160 } }, { "lashes", new[] { 220, 320 } }, { "lips", new[] { 100, 96 } } };
        foreach (var m in models)
        {
            Assert.Equal(expected[m.Item1][0], m.Item2.Length);
            Assert.Equal(expected[m.Item1][1], m.Item5);
            Assert.Equal(m.Item2.Length, m.Item4.Length);
            Assert.All(m.Item3, i => Assert.InRange(i, 0, m.Item2.Length - 1));
            Assert.All(m.Item4, t => Assert.True(t.x >= 0 && t.x <= 1 && t.y >= 0 && t.y <= 1, m.Item1 + " uv " + t));
        }

        // A mesh filter is given the same model.
        var filters = new Dictionary<string, Action<MeshFilter>> { { "liner", liner.GetMeshFilter }, { "shadow", shadow.GetMeshFilter }, { "lashes", lashes.GetMeshFilter }, { "lips", lips.GetMeshFilter } };
        foreach (var m in models)
        {
            var filter = new GameObject(m.Item1).AddComponent<MeshFilter>();
            filters[m.Item1](filter);
            Assert.Equal(m.Item2.Length, filter.mesh.vertexCount);
            Assert.Equal(m.Item3, filter.mesh.triangles);
            Assert.Equal(m.Item4, filter.mesh.uv);
        }
    }

    [Fact]
    public void SplinePassesThroughItsInputPoints()
    {
        // Three points on the x axis from 0 to 2. With 2 as the second argument, the 21 floats out
        // are 7 points: the 3 given plus 2 between each neighbouring pair, at x = i/3 for i =
        // 0..6, with y and z left at 0.
        var input = new List<float> { 0, 0, 0, 1, 0, 0, 2, 0, 0 };
        var output = new List<float>();
        Spline.CalcSpline(ref input, 2, ref output);
        // CalcSpline takes input by ref yet leaves it unchanged.
        Assert.Equal(new List<float> { 0, 0, 0, 1, 0, 0, 2, 0, 0 }, input);
        Assert.Equal(21, output.Count);
        for (int i = 0; i < 7; i++) Assert.Equal(i / 3f, output[3 * i], 4);
        Assert.All(output.Where((f, i) => i % 3 != 0), f => Assert.Equal(0f, f, 5));
    }

    [Fact]
    public void LookMaskBuildsThroughItsStagesWithTheStageColours()
    {
        Start();
        var mask = FaceTracker.Instance.ARMask;
        // Stage 1's colours are set before the build so the colour and alpha blit materials can be
        // checked against them.
        var stage = mask._ArLookData._ArStageData[1];
        stage._MaterialColorData.Channel_1 = Color.red;
        stage._MaterialColorData.Channel_5 = new Color(0, 0, 0, 0.8f);
        stage._MaterialColorData.Channel_2 = new Color(0, 1, 0, 0.6f);
        bool built = false;

        // The build runs over later frames: the callback has not fired when BuildARMask returns,
        // and it has after a second of the loop.
        mask.BuildARMask(() => built = true);
        Assert.False(built);
        App.Run(1f);
        Assert.True(built);
        // Channel 1's colour with the master alpha of channel 5.
        Assert.Equal(new Color(1, 0, 0, 0.8f), mask._BlitMatColor.GetColor("_ColorR"));
        // The alpha material's G channel keeps channel 2's own alpha, 0.6.
        Assert.Equal(new Color(0, 1, 0, 0.6f), mask._BlitMatAlpha.GetColor("_ColorG"));

        // With _AlphaOverride set, channel 2's colour keeps its rgb (0, 1, 0) but takes
        // _AlphaChannel2's alpha, 0.3; the rebuild below also shows a null callback is accepted.
        stage._AlphaOverride = true;
        stage._AlphaChannel2 = new Color(1, 1, 1, 0.3f);
        mask.BuildARMask(null);
        App.Run(1f);
        Assert.Equal(new Color(0, 1, 0, 0.3f), mask._BlitMatColor.GetColor("_ColorG"));
        Assert.Equal(1f, mask._BlitMatColor.GetFloat("_Index"));
        // The colour blit reads the stage's own mask texture instance.
        Assert.Same(stage._Mask._SetMask._Mask, mask._BlitMatColor.GetTexture("_Mask"));
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void BrowsingLooksBuildsTheMaskWithEachLooksColours()
    {
        Start();
        var style = DataManager.Instance.Styles.GetStyle(StringIDs.ID_STYLE_BRIDAL);
        // Each look's colours are read for the active mannequin's skin tone.
        var tone = UserData.Current.Data.GetActiveMannequin().SkinColour.Tone;
        var mask = FaceTracker.Instance.ARMask;
        var light = FaceTracker.Instance.Face.GetComponent<Renderer>().material;
        Action<int> built = i =>
        {
            // The make-up stage shows the blusher's two colours (no master alpha for the first); the light
            // mask the eye shadow's.
            var colours = style.Looks[i].LookColours;
            var blusher = colours.GetColour(tone, MakeupColourGroup.ColourProperty.Blusher);
            // The blusher colour goes in R with alpha 0 and its highlight in G unchanged; B and A
            // stay clear.
            var expected = new[] { new Color(blusher.r, blusher.g, blusher.b, 0), colours.GetColour(tone, MakeupColourGroup.ColourProperty.BlusherHighlight), Color.clear, Color.clear };
            Assert.Equal(expected, new[] { "_ColorR", "_ColorG", "_ColorB", "_ColorA" }.Select(mask._BlitMatColor.GetColor));
            Assert.Equal(colours.GetColour(tone, MakeupColourGroup.ColourProperty.EyeShadow_1), light.GetColor("_ChannelCol1"));
        };

        UIManager.Instance.ShowBrowseLooks(false, false, style);
        // App.Run's default three seconds lets each build finish before its colours are read.
        App.Run();
        built(0);
        UIManager.Instance.BrowseLooks.NextLook();
        App.Run();
        built(1);
        // The two looks' blushers differ, so the second check shows the mask was rebuilt for the
        // next look rather than left from the first.
        Assert.NotEqual(style.Looks[0].LookColours.GetColour(tone, MakeupColourGroup.ColourProperty.Blusher), style.Looks[1].LookColours.GetColour(tone, MakeupColourGroup.ColourProperty.Blusher));
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void ContourAndBlusherMasksFollowTheFaceAndNoseShapes()
    {
        Start();
        var mask = FaceTracker.Instance.ARMask;
        var calls = new List<string>();

        // A new build stops the one running: only the last one calls back.
        mask.BuildARMask(() => calls.Add("look"));
        // An oval face and a thin nose put the contour's stage 0 on the top-right quarter and
        // stage 1 on the bottom-left.
        mask.BuildContourMask(() => calls.Add("contour"), "ID_Face_Oval", "ID_Nose_Thin");
        App.Run(1f);
        Assert.Equal(new[] { "contour" }, calls);
        Assert.Equal(_SetMask._QuadMask.TopRight, mask._ContourLookData._ArStageData[0]._Mask._SetMask._MaskTarget);
        Assert.Equal(_SetMask._QuadMask.BottomLeft, mask._ContourLookData._ArStageData[1]._Mask._SetMask._MaskTarget);
        Assert.Equal(new Vector2(0, 0), mask._BlitMatColor.GetTextureOffset("_Mask"));

        // A long face with a hawk nose gives the top-middle-right cell and shifts the alpha
        // material's mask by half its height.
        mask.BuildHighLowContourMask(() => calls.Add("highlow"), "ID_Face_Long", "ID_Nose_Hawk");
        App.Run(1f);
        Assert.Equal(_SetMask._QuadMask.TopMiddleRight, mask._ContourHighLowLookData._ArStageData[0]._Mask._SetMask._MaskTarget);
        Assert.Equal(new Vector2(0, 0.5f), mask._BlitMatAlpha.GetTextureOffset("_Mask"));

        var heart = DataManager.Instance.Features.FaceShapes.FindFeature("ID_Face_Heart");
        // The heart shape's blusher mask takes a cell a quarter wide and half high, at (0.25,
        // 0.5). Run one at a time with the loop in between, each build calls back once, in order.
        mask.BuildBlusherMask(() => calls.Add("blusher"), heart);
        App.Run(1f);
        Assert.Equal(new[] { "contour", "highlow", "blusher" }, calls);
        Assert.Equal(new Vector2(0.25f, 0.5f), mask._BlitMatColor.GetTextureOffset("_Mask"));
        Assert.Equal(new Vector2(0.25f, 0.5f), mask._BlitMatColor.GetTextureScale("_Mask"));
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void MaskLayerPlacesEachMaskTypeOnTheBlitMaterials()
    {
        // Runs without the app: a layer gets two blit materials and a 2x2 mask, with the mask type
        // left at its default first.
        var colour = new Material(Shader.Find("Blit"));
        var alpha = new Material(Shader.Find("Blit"));
        var layer = new MaskLayer { _SetMask = new _SetMask { _Mask = new Texture2D(2, 2), _MaskTarget = _SetMask._QuadMask.TopRight } };

        // With the default type the whole mask is used: offset 0, scale 1, the same texture on the
        // alpha material, and _RevealSwitch all ones.
        layer.UpdateArLook(colour, alpha);
        Assert.True(layer._Ready);
        Assert.Equal(Vector2.zero, colour.GetTextureOffset("_Mask"));
        Assert.Equal(Vector2.one, alpha.GetTextureScale("_Mask"));
        Assert.Same(layer._SetMask._Mask, alpha.GetTexture("_Mask"));
        Assert.Equal((Vector4)new Vector4(1, 1, 1, 1), colour.GetVector("_RevealSwitch"));

        // As a quad, the top-right target is the quarter at offset (0.5, 0.5) with scale (0.5,
        // 0.5).
        layer._SetMask._SetMaskType = _SetMask._MaskType.Quad;
        layer.UpdateArLook(colour, alpha);
        Assert.Equal(new Vector2(0.5f, 0.5f), alpha.GetTextureOffset("_Mask"));
        Assert.Equal(new Vector2(0.5f, 0.5f), colour.GetTextureScale("_Mask"));

        // As Diced8, the target's offset goes to the blit pass's single material, while the colour
        // material takes the composed render texture unshifted.
        layer._SetMask._SetMaskType = _SetMask._MaskType.Diced8;
        layer._SetMask._MaskTarget = _SetMask._QuadMask.TopMiddleLeft;
        layer._SetMask._Diced8 = new _Diced8 { _BlitPass = new BlitPass { _SingleBlit = new Material(Shader.Find("Single")) }, _MaskComp = new RenderTexture(2, 2, 0) };
        layer.UpdateArLook(colour, alpha);
        Assert.Equal(new Vector2(0.1433f, 0.5f), layer._SetMask._Diced8._BlitPass._SingleBlit.GetTextureOffset("_Mask"));
        Assert.Same(layer._SetMask._Diced8._MaskComp, colour.GetTexture("_Mask"));
        Assert.Equal(Vector2.zero, colour.GetTextureOffset("_Mask"));
    }

    [Fact]
    public void AlphaOverridePicksTheStylesAlphasForTheLightMask()
    {
        Start();
        var light = FaceTracker.Instance.Face.GetComponent<ARColorInput>();
        light._MaterialColorData.Channel_1 = Color.red;
        light._MaterialColorData.Channel_3 = Color.blue;
        // Entry 1 of the alpha list gives channel 1 alpha 0.4 and channel 3 alpha 0.2.
        light._ARAlphaList[1]._ChannelCol1 = new Color(0, 0, 0, 0.4f);
        light._ARAlphaList[1]._ChannelCol3 = new Color(0, 0, 0, 0.2f);
        var material = light.GetComponent<Renderer>().material;

        UIManager.Instance.BrowseLooks._ARAlphaOverride.SetStyle("Evening");
        // A name with no entry leaves the index Evening set, 1. The material colours keep each
        // channel's rgb and take that entry's alphas.
        UIManager.Instance.BrowseLooks._ARAlphaOverride.SetStyle("No such style");
        App.Run(0.1f);
        Assert.Equal(1, light._ArAlphaIndex);
        Assert.Equal(new Color(1, 0, 0, 0.4f), material.GetColor("_ChannelCol1"));
        Assert.Equal(new Color(0, 0, 1, 0.2f), material.GetColor("_ChannelCol3"));

        // Targeting channel 3 puts channel 3's colour and alpha into the material's _ChannelCol1.
        light._TargetChannels = ARColorInput._Channels.Channel3;
        App.Run(0.1f);
        Assert.Equal(new Color(0, 0, 1, 0.2f), material.GetColor("_ChannelCol1"));
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void TestingAndCameraFeedComponentsStartTheTrackerAndTheFrontCamera()
    {
        Start();
        var go = new GameObject("AR test rig");
        // ARMaskTesting, given the tracker, starts it; CameraFeed and CameraFeedController each
        // put a playing WebCamTexture on their image's material.
        go.AddComponent<ARMaskTesting>().TrackerRef = FaceTracker.Instance;
        go.AddComponent<RawImage>();
        go.AddComponent<CameraFeed>();
        var plane = new GameObject("Plane").AddComponent<RawImage>();
        plane.material = new Material(Shader.Find("UI/Default"));
        go.AddComponent<CameraFeedController>().MainPlane = plane;
        App.Run(0.1f);

        Assert.True(FaceTracker.Instance.isTracking);
        var feed = (WebCamTexture)go.GetComponent<RawImage>().material.mainTexture;
        Assert.Equal("Front Camera", feed.deviceName);
        Assert.True(feed.isPlaying);
        var planeFeed = (WebCamTexture)plane.material.mainTexture;
        Assert.Equal(1080, planeFeed.width);
        Assert.True(planeFeed.isPlaying);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void ArMaskRunsTheMannequinsStagesThenBuildsTheAlphaAndCallsBack()
    {
        Start();
        var handler = MannequinController.Instance.MakeupEffects;
        var go = new GameObject("AR mask");
        var arMask = go.AddComponent<MakeupHandler_ArMask>();
        arMask._MakeupHandler = handler;
        Placeholders.Fill(arMask, go);
        // Only the eye shadow is targeted, and the stages run up to the look's last one.
        arMask._TargetList = new[] { "Eyeshadow" };
        arMask._LastStage = handler._LookData._StageData.Length - 1;
        bool done = false;
        int reached = 0;

        // The callback records the stage reached when it fires; afterwards the handler is back at
        // stage 0, and its base material shows the component's render texture.
        arMask.EnableAR(() => { done = true; reached = handler._StageNumber; });
        App.Run(5f);
        Assert.True(done);
        Assert.Equal(handler._LookData._StageData.Length - 1, reached);
        Assert.Equal(0, handler._StageNumber);
        Assert.Same(arMask._RTex, arMask._BaseMat.GetTexture("_MainTex"));
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void MannequinStagesGoBackAndOnPastSkippedStagesToTheStageReached()
    {
        Start();
        var handler = MannequinController.Instance.MakeupEffects;
        var stages = handler._LookData._StageData;
        // Back from the eye shadow's second step to the brow fill's only step, then past the skipped contouring and bronzer.
        handler._StageNumber = 5;
        handler._StepNum = 1;
        handler.PrevStage();
        Assert.Equal(4, handler._StageNumber);
        // The next PrevStage passes stages 3 and 2 to land on 1, whose first step's sprite sheet
        // becomes the base material's reveal.
        handler.PrevStage();
        Assert.Equal(1, handler._StageNumber);
        Assert.Same(stages[1]._Step[0]._SpriteSheet, handler._MannequinBaseMat.GetTexture("_Reveal"));

        // On to a skipped last stage: it is not built, and the reveal shown stays.
        stages[10]._SkipStage = true;
        handler._StageNumber = 9;
        // From stage 9, NextStage meets stage 10 marked skipped; the loop run afterwards must
        // still raise no exception.
        handler.NextStage();
        Assert.Same(stages[1]._Step[0]._SpriteSheet, handler._MannequinBaseMat.GetTexture("_Reveal"));
        App.Run(0.5f);
        Assert.Empty(PlayerLoop.Exceptions);
    }
}
