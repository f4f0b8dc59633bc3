// The player's part of the Unity scene: its root objects with the project's components, placeholders for
// what the scene file would have held, the animator set-up and the data assets from src/Data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Scene
{
    /// <summary>The scene's root components, one object each, in the order they wake.</summary>
    public static readonly Type[] RootTypes =
    {
        typeof(DataManager), typeof(AudioManager), typeof(SoundEffectFiles), typeof(MusicFiles),
        typeof(CameraController), typeof(RenderManager), typeof(MannequinController), typeof(FaceTracker),
        typeof(GracieAnimationController), typeof(UIManager), typeof(AppController),
    };

    /// <summary>Destroys what was there and builds the scene anew; its objects wake at once and start with the first frame.</summary>
    public static void Build()
    {
        PlayerLoop.Reset();
        Config.INTERNET_CHECK_URL = new Uri(Path.Combine(DataFolder, "DataManager.json")).AbsoluteUri;
        Placeholders.Singletons.Clear();
        var roots = new List<GameObject>();
        foreach (var type in RootTypes)
        {
            var go = new GameObject(type.Name);
            go.SetActive(false);
            Placeholders.Singletons.Add(go.AddComponent(type));
            roots.Add(go);
        }
        foreach (var c in Placeholders.Singletons.ToArray()) Placeholders.Fill(c, c.gameObject);
        _loadData();
        _setUp();
        foreach (var go in roots) go.SetActive(true);
    }

    public static T Get<T>() where T : Component
    {
        foreach (var c in Placeholders.Singletons) if (c is T t) return t;
        return null;
    }

    /// <summary>The tutorial animations' stage reveal groups (the fields of TutorialStageReveals).</summary>
    static IEnumerable<StageRevealData> _revealGroups()
    {
        var reveals = Get<DataManager>().Animations.StageReveals;
        return typeof(TutorialStageReveals).GetFields().Select(f => f.GetValue(reveals)).OfType<StageRevealData>();
    }

    /// <summary>Child objects named name0, name1... each holding a filled T: the parts a prefab would hold.</summary>
    static T[] _parts<T>(GameObject owner, string name, int count) where T : Component
    {
        var items = new T[count];
        for (int i = 0; i < count; i++)
        {
            var go = new GameObject(name + i);
            go.transform.SetParent(owner.transform, false);
            items[i] = go.AddComponent<T>();
            Placeholders.Fill(items[i], go);
        }
        return items;
    }

    /// <summary>What the scene file holds beyond blank references.</summary>
    static void _setUp()
    {
        // Gracie's animator: back to Idle (which tells the controller) after each state; the intro and the
        // questions' states play her voice.
        var gracie = Get<GracieAnimationController>();
        var animator = gracie.Gracie.AddComponent<Animator>();
        animator.AddState("Idle", 0f, null, ScriptableObject.CreateInstance<Behaviour_OnIdle>());
        foreach (var state in new[] { GracieAnimationController.INTRO_1, GracieAnimationController.WELCOME_BACK, "Consultation_1", "Consultation_2", "Consultation_3", "Consultation_4", GracieAnimationController.ON_QUESTIONS_COMPLETE })
        {
            var voice = ScriptableObject.CreateInstance<Behaviour_GracieAudio>();
            voice.Clips = new[] { AudioClip.Create("Gracie_" + state, 2f) };
            // The intro's exit shows the queued screen (the questions, which trigger their own state at once, so
            // Idle and with it UIGracie's own ShowNext callback is not reached: the flow moves on once).
            if (state == GracieAnimationController.INTRO_1) animator.AddState(state, 3f, null, voice, ScriptableObject.CreateInstance<Behaviour_ShowNextUI>());
            else animator.AddState(state, 3f, null, voice);
        }
        gracie.Cam.tag = "MainCamera";
        var camera = gracie.Cam.gameObject.AddComponent<Animator>();
        camera.AddState("Default", 0f, null);
        camera.AddState("Start", 1f, null, ScriptableObject.CreateInstance<Behaviour_CameraPan>());
        camera.AddState("Camera_Pan_New", 1f, null);

        var mannequin = Get<MannequinController>();
        var body = mannequin.Mannequin.AddComponent<SkinnedMeshRenderer>();
        body.sharedMesh = new Mesh { name = "Mannequin" };

        var cameras = Get<CameraController>();
        cameras.MannequinCams = new CamData[Enum.GetValues(typeof(AnimationCamera)).Length];
        for (int i = 0; i < cameras.MannequinCams.Length; i++)
        {
            cameras.MannequinCams[i] = new CamData { PosistionRef = (AnimationCamera)i };
            Placeholders.Fill(cameras.MannequinCams[i], cameras.gameObject);
        }
        _setUpAudio();
        _setUpMenus();
        _setUpShop();
        _setUpConsultation();
        _setUpBrowse();
        _setUpAR();
        _setUpMannequin();
        _setUpTutorial();
    }
}
