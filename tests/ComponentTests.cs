/*
 * Tests single MonoBehaviours built on bare GameObjects, stepping the PlayerLoop harness frame by
 * frame or for simulated seconds and checking the transforms, blend-shape weights, materials and
 * textures the components write. Most set public fields on an inactive object and only then
 * activate it, so each component's startup finds its inputs in place. Input is faked through the
 * harness's Input class and cleared after use so it does not leak into later frames or tests. The
 * last two tests start the full app first, and the first of them takes its makeup handler from the
 * running mannequin.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Components a scene designer attaches, on fresh objects: fields set while inactive, as a scene loads them.</summary>
public class ComponentTests
{
    /// <summary>
    /// Inactive from creation, so components added to it do not start until SetActive(true), after
    /// their fields are set.
    /// </summary>
    static GameObject _object(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Each named shape gets one frame at weight 100 with empty deltas, enough for components that
    /// look shapes up by name.
    /// </summary>
    static SkinnedMeshRenderer _skinned(string name, params string[] shapes)
    {
        var mesh = new Mesh();
        foreach (var s in shapes) mesh.AddBlendShapeFrame(s, 100f, new Vector3[0], null, null);
        var renderer = new GameObject(name).AddComponent<SkinnedMeshRenderer>();
        renderer.sharedMesh = mesh;
        return renderer;
    }

    [Fact]
    public void ConvertToNormal1BuildsTheNormalMapFromTheBumpPixels()
    {
        PlayerLoop.Reset();
        var bump = new Texture2D(8, 2);
        for (int y = 0; y < 2; y++)
            for (int x = 0; x < 8; x++) bump.SetPixel(x, y, x == 0 || x == 5 ? Color.white : Color.black);
        var normalMat = new Material(Shader.Find("Normal"));
        var target = new GameObject("Face");
        // The test reads the result from the third material, the one using the Normal shader.
        target.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material(Shader.Find("Base")), new Material(Shader.Find("Met")), normalMat };
        var go = _object("Normals");
        var convert = go.AddComponent<ConvertToNormal1>();
        convert.TargetObj = target;
        convert._BumpSource = bump;
        go.SetActive(true);
        // One frame is enough for the map to be built and assigned.
        PlayerLoop.Frame();

        var normal = (Texture2D)normalMat.GetTexture("_NormalMap");
        // The material holds the component's own _NormalTex, the same object.
        Assert.Same(convert._NormalTex, normal);
        // The expected values match comparing each pixel with those two columns either side,
        // wrapping at the edges: x 3 has black at 1 and white at 5, red 0; x 7 has white at 5 and
        // black at 1 after wrapping, red 1; x 1 has black on both sides, red 0.5.
        Assert.Equal(new Color(0f, 0.5f, 1f, 0f), normal.GetPixel(3, 0));
        Assert.Equal(new Color(1f, 0.5f, 1f, 1f), normal.GetPixel(7, 1));
        // Two pixels right of x 6 wraps round to the white x 0.
        Assert.Equal(new Color(0f, 0.5f, 1f, 0f), normal.GetPixel(6, 0));
        Assert.Equal(new Color(0.5f, 0.5f, 1f, 0.5f), normal.GetPixel(1, 0));
    }

    [Fact]
    public void MannequinMorphSyncCopiesWeightsByName()
    {
        PlayerLoop.Reset();
        var master = _skinned("Body", "Smile", "Frown");
        var slave = _skinned("Brows", "Frown", "Raise", "Smile");
        master.SetBlendShapeWeight(0, 30f);
        master.SetBlendShapeWeight(1, 70f);
        var go = _object("Sync");
        var sync = go.AddComponent<MannequinMorphSync>();
        sync._Master = master;
        sync._Slave = new[] { slave };
        // Activation copies once by name: the slave's Frown gets the master's 70, its Smile 30,
        // and Raise, which the master lacks, keeps 0.
        go.SetActive(true);
        Assert.Equal(new[] { 70f, 0f, 30f }, new[] { 0, 1, 2 }.Select(slave.GetBlendShapeWeight));

        master.SetBlendShapeWeight(0, 100f);
        // With _UpdateMorphs off, a frame copies nothing, so the slave's Smile stays at 30 after
        // the master moves to 100.
        PlayerLoop.Frame();
        Assert.Equal(30f, slave.GetBlendShapeWeight(2));
        sync._UpdateMorphs = true;
        PlayerLoop.Frame();
        Assert.Equal(100f, slave.GetBlendShapeWeight(2));
    }

    [Fact]
    public void MoveTowardsMovesAtItsSpeedAndKeepsOneMovePerObject()
    {
        PlayerLoop.Reset();
        var go = new GameObject("Brush");
        var first = go.AddComponent<MoveTowards>();
        PlayerLoop.Frame();
        // Adding a second MoveTowards removes the first after a frame, so the object carries one
        // move at a time; a destroyed component compares false.
        var move = go.AddComponent<MoveTowards>();
        PlayerLoop.Frame();
        Assert.False(first);
        Assert.Same(move, go.GetComponents<MoveTowards>().Single());

        // The target is 5 units away (3, 4, 5); at 2.5 per second one second covers half, and two
        // more reach it and stop exactly there rather than overshooting.
        move.RunMove(new Vector3(3f, 0f, 4f), 2.5f);
        PlayerLoop.Run(1f);
        Assert.Equal(2.5f, go.transform.position.magnitude, 2);
        PlayerLoop.Run(2f);
        Assert.Equal(new Vector3(3f, 0f, 4f), go.transform.position);
    }

    [Fact]
    public void CameraMoveAccTurnsWithTheTilt()
    {
        PlayerLoop.Reset();
        Input.Clear();
        var go = new GameObject("Camera");
        go.AddComponent<CameraMoveAcc>();
        // Half a unit of sideways tilt held for one second turns the camera 15 degrees about y.
        Input.acceleration = new Vector3(0.5f, 0f, 0f);
        PlayerLoop.Run(1f);
        Input.Clear();
        Assert.Equal(15f, go.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void MouseLookTurnsFreelyAndClampsThePitch()
    {
        PlayerLoop.Reset();
        Input.Clear();
        var go = new GameObject("Look");
        var body = go.AddComponent<Rigidbody>();
        go.AddComponent<MouseLook>();
        Input.SetAxis("Mouse X", 1f);
        Input.SetAxis("Mouse Y", 1f);
        // One frame of full mouse input turns 15 degrees each way; the pitch shows as 345, that is
        // minus 15.
        PlayerLoop.Frame();
        Assert.True(body.freezeRotation);
        Assert.Equal(345f, go.transform.localEulerAngles.x, 2);
        Assert.Equal(15f, go.transform.localEulerAngles.y, 2);
        // After a further second the yaw has gone on to 105 while the pitch stops at 300, minus
        // 60, where it is clamped.
        PlayerLoop.Run(1f);
        Input.Clear();
        Assert.Equal(300f, go.transform.localEulerAngles.x, 1);
        Assert.Equal(105f, go.transform.localEulerAngles.y, 1);
    }

    [Fact]
    public void UserRotateTouchTurnsOnDragsInItsBandWithinTheLimits()
    {
        PlayerLoop.Reset();
        Input.Clear();
        var go = new GameObject("Mannequin");
        go.transform.eulerAngles = new Vector3(0f, 90f, 0f);
        go.AddComponent<UserRotateTouch>();
        // A leftward drag of 30 at x 900 turns the mannequin 10 degrees, from 90 to 100.
        Input.SetTouches(new Touch { phase = TouchPhase.Moved, position = new Vector2(900f, 500f), deltaPosition = new Vector2(-30f, 0f) });
        PlayerLoop.Frame();
        Assert.Equal(100f, go.transform.eulerAngles.y, 2);
        // The same drag at x 300 is outside the component's band and is ignored.
        Input.SetTouches(new Touch { phase = TouchPhase.Moved, position = new Vector2(300f, 500f), deltaPosition = new Vector2(-30f, 0f) });
        PlayerLoop.Frame();
        Assert.Equal(100f, go.transform.eulerAngles.y, 2);
        // A drag ten times longer would reach 200, but the turn stops at 149, the limit.
        Input.SetTouches(new Touch { phase = TouchPhase.Moved, position = new Vector2(900f, 500f), deltaPosition = new Vector2(-300f, 0f) });
        PlayerLoop.Frame();
        Input.Clear();
        Assert.Equal(149f, go.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void VertexToolsRecordRemapAndReorderThePath()
    {
        PlayerLoop.Reset();
        var vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(2, 0, 0), new Vector3(3, 0, 0), new Vector3(2, 1, 0) };
        var face = new GameObject("Face");
        face.transform.position = new Vector3(0f, 0f, 1f);
        var collider = face.AddComponent<MeshCollider>();
        collider.sharedMesh = new Mesh { vertices = vertices, triangles = new[] { 0, 1, 2, 5, 3, 4 } };
        var master = face.AddComponent<SkinnedMeshRenderer>();
        master.sharedMesh = collider.sharedMesh;
        var slave = new GameObject("NewFace").AddComponent<SkinnedMeshRenderer>();
        slave.sharedMesh = new Mesh { vertices = vertices.Reverse().ToArray() };

        var tool = _object("Tool");
        var finder = tool.AddComponent<VertexFinder>();
        var replace = tool.AddComponent<ReplaceVertOrder>();
        var grab = tool.AddComponent<VertexGrab>();
        // It is read back, not added: one of the components added above brings it onto the object.
        var builder = tool.GetComponent<AnimationBuilder>();
        builder.Target = master;
        builder.TutorialAnimation = ScriptableObject.CreateInstance<TutorialAnimationAsset>();
        builder.TutorialAnimation.Points = new List<VertexData>();
        grab._Master = master;
        grab._Slave = slave;
        grab._NewVertexOrder = replace._NewVertexOrder = ScriptableObject.CreateInstance<NewVertexOrder>();
        tool.SetActive(true);
        PlayerLoop.Frame();

        // Triangle 1 is vertices 5, 3, 4; with the face's z offset taken off, the hit is nearest
        // vertex 4 at (3, 0, 0), so that vertex is recorded.
        finder.FindVertexEditor(new RaycastHit { collider = collider, triangleIndex = 1, point = new Vector3(2.9f, 0.1f, 1f) });
        Assert.Equal(4, builder.TutorialAnimation.Points.Single().Vertex);
        // The line runs from the recorded vertex 4 to vertex 5, near the new hit, both in world
        // space, shifted by the face's z of 1.
        var line = finder.GetLinePoints(new RaycastHit { collider = collider, triangleIndex = 1, point = new Vector3(2.1f, 0.9f, 1f) });
        Assert.Equal(new[] { new Vector3(3f, 0f, 1f), new Vector3(2f, 1f, 1f) }, line);

        // The slave's vertices are the master's reversed, so matching by position maps master
        // index i to 5 minus i.
        grab.Check();
        Assert.Equal(new[] { 5, 4, 3, 2, 1, 0 }, grab._NewVertexOrder.VertexOrder);
        // UpdatePoints rewrites the recorded vertex through that order: 4 becomes 1.
        replace.UpdatePoints();
        Assert.Equal(1, builder.TutorialAnimation.Points.Single().Vertex);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void RenderAndMenuComponentsRunTheirFramesInTheScene()
    {
        App.Start(seconds: 4f);
        PlayerLoop.Exceptions.Clear();
        var handler = MannequinController.Instance.MakeupEffects;
        var renderTexture = new RenderTexture(2, 2, 0);
        var texture = new Texture2D(2, 2);
        var target = new GameObject("Mannequin");
        var materials = new[] { new Material(Shader.Find("Base")), new Material(Shader.Find("Met")), new Material(Shader.Find("Normal")) };
        target.AddComponent<MeshRenderer>().sharedMaterials = materials;
        // The offset is set on the first material only; the sync is expected to copy it to the
        // second.
        materials[0].SetTextureOffset("_RevealMask", new Vector2(0.25f, 0f));

        var go = _object("Passes");
        go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Final"));
        var baseMet = go.AddComponent<BlitPass_BaseandMet>();
        baseMet.base_aTex = baseMet.met_aTex = texture;
        baseMet.base_rTex = baseMet.met_rTex = renderTexture;
        baseMet.mat = target;
        var normal = go.AddComponent<BlitPass_Normal>();
        normal.Norm_aTex = texture;
        normal.Norm_rTex = renderTexture;
        normal.mat = target;
        go.AddComponent<CombinedPass>()._FinalPassRtx = renderTexture;
        var sync = go.AddComponent<MaterialValueSync>();
        sync._Handler = target;
        sync._ColorB = new Color(0f, 0f, 1f, 0.5f);
        go.AddComponent<MenuCheck>()._MakeupHandler = handler;
        // The eyebrow fill's ramp shows only past its stage: at stage 0 each frame's check fades it out.
        var ramp = new FadeRamp { _Mat = new Material(Shader.Find("Flare")), _Fade = 1f };
        handler._LookData._StageData.Single(s => s.name == "EyebrowFill")._Step.Last()._FadeRamp = new[] { ramp };
        go.AddComponent<Animator>();
        var select = go.AddComponent<UI_Select>();
        var debugBar = _object("DebugBar");
        // With the debug-build flag off, as other tests leave it, DebugBar hides its object during
        // the run.
        debugBar.AddComponent<DebugBar>().BuildNumber = debugBar.AddComponent<Text>();
        go.SetActive(true);
        debugBar.SetActive(true);
        // Two seconds of app time let every pass, sync and check run its frames before the results
        // are read.
        App.Run(2f);

        // CombinedPass puts its final render texture on its object's material as _MainTex.
        Assert.Same(renderTexture, go.GetComponent<Renderer>().sharedMaterial.GetTexture("_MainTex"));
        Assert.Equal(new Color(0f, 0f, 1f, 0.5f), materials[1].GetColor("_ColorB"));
        Assert.Equal(new Vector2(0.25f, 0f), materials[1].GetTextureOffset("_RevealMask"));
        Assert.Equal(0.5f, materials[2].GetFloat("_Opacity"));
        Assert.Equal(0f, ramp._Fade);
        Assert.False(select.ON);
        Assert.False(debugBar.activeSelf);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void GammaAdjustTintsItsMaterialsFromTheScreenItsCameraRendered()
    {
        App.Start();
        var material = new Material(Shader.Find("Final"));
        var go = _object("Camera");
        go.AddComponent<Camera>();
        // The camera renders a blank screen, which GammaAdjust reads back into a _Gamma colour on
        // each output material.
        go.AddComponent<GammaAdjust>()._OutputMaterials = new[] { material };
        go.SetActive(true);
        App.Run(0.1f);
        // The blank screen's brightest channel, 0, is clamped up to _ClampMin.
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), material.GetColor("_Gamma"));
    }
}
