// The player's part of the Unity scene: the data assets from src/Data. Each file's name is the path of the
// field it fills, from a root component of the scene, e.g. DataManager.Questions.SkinTone.json.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Scene
{
    public static string DataFolder { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }

    static void _loadData()
    {
        foreach (var file in Directory.GetFiles(DataFolder, "*.json").OrderBy(f => f, StringComparer.Ordinal))
        {
            var path = Path.GetFileNameWithoutExtension(file).Split('.');
            object target = Placeholders.Singletons.First(c => c.GetType().Name == path[0]);
            var owner = ((Component)target).gameObject;
            for (int i = 1; i < path.Length; i++)
            {
                // The placeholders have filled every serialized field on the way already.
                target = target.GetType().GetField(path[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
                if (target is Component c) owner = c.gameObject;
            }
            JsonUtility.FromJsonOverwrite(File.ReadAllText(file), target);
            Placeholders.Fill(target, owner);
        }
    }
}
