// The player's part of the Unity scene: its root objects with the project's components, placeholders for
// what the scene file would have held, the animator set-up and the data assets from src/Data.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Scene
{
    /// <summary>The scene's root components, one object each, in the order they wake.</summary>
    public static readonly Type[] RootTypes =
    {
        typeof(DataManager), typeof(AudioManager), typeof(SoundEffectFiles), typeof(MusicFiles),
        typeof(CameraController), typeof(RenderManager), typeof(FaceTracker), typeof(MannequinController),
        typeof(GracieAnimationController), typeof(UIManager), typeof(AppController),
    };

    /// <summary>Destroys what was there and builds the scene anew; its objects wake at once and start with the first frame.</summary>
    public static void Build()
    {
        PlayerLoop.Reset();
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
        _setUp();
        foreach (var go in roots) go.SetActive(true);
    }

    public static T Get<T>() where T : Component
    {
        foreach (var c in Placeholders.Singletons) if (c is T t) return t;
        return null;
    }

    /// <summary>What the scene file holds beyond blank references.</summary>
    static void _setUp()
    {
        var gracie = Get<GracieAnimationController>();
        gracie.Gracie.AddComponent<Animator>().AddState("Idle", 0f, null, ScriptableObject.CreateInstance<Behaviour_OnIdle>());
        gracie.Cam.gameObject.AddComponent<Animator>().AddState("Default", 0f, null);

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
    }
}
