// The player's input: a typed line `Type.Method [args]` calls that public method on the active component
// of that type, as a tap on a button wired to it would.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Commands
{
    public static object Run(string line)
    {
        var parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        int dot = parts[0].LastIndexOf('.');
        if (dot < 0) throw new ArgumentException("Type.Method [args] expected");
        string typeName = parts[0].Substring(0, dot), methodName = parts[0].Substring(dot + 1);
        var target = Find(typeName);
        if (target == null) throw new ArgumentException("no active " + typeName);
        var args = parts.Skip(1).ToArray();
        var method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
        if (method == null) throw new ArgumentException(typeName + " has no public " + methodName + " taking " + args.Length + " argument(s)");
        var values = method.GetParameters().Select((p, i) => _convert(args[i], p.ParameterType)).ToArray();
        return method.Invoke(target, values);
    }

    /// <summary>The active, enabled component of that type name (the first found in the scene); else a hidden one, as
    /// a button may be wired to a screen that is not shown (the menu button to the main menu).</summary>
    public static Component Find(string typeName)
    {
        Component hidden = null;
        foreach (var root in PlayerLoop.Roots())
            foreach (var c in root.GetComponentsInChildren<Component>(true))
                if (c.GetType().Name == typeName)
                {
                    if (c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled)) return c;
                    if (hidden == null) hidden = c;
                }
        return hidden;
    }

    static object _convert(string text, Type type)
    {
        if (type.IsEnum) return Enum.Parse(type, text);
        if (type == typeof(StyleDataItem)) return DataManager.Instance.Styles.GetStyle(text);
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }
}
