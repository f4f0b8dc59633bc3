// The player's input: a typed line `Type.Method [args]` (or `Type#N.Method [args]`, the N-th active one) calls
// that public method on the active component of that type, as a tap on a button wired to it would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>Runs the typed line; answers the line that refuses it, or null when it ran.</summary>
    public static string Run(string line)
    {
        var parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        int dot = parts[0].LastIndexOf('.');
        if (dot < 0) throw new ArgumentException("Type.Method [args] expected");
        string typeName = parts[0].Substring(0, dot), methodName = parts[0].Substring(dot + 1);
        int hash = typeName.IndexOf('#');
        var target = hash < 0 ? _find(typeName) : _active(typeName.Substring(0, hash)).ElementAtOrDefault(int.Parse(typeName.Substring(hash + 1)));
        if (target == null) throw new ArgumentException("no active " + typeName);
        var args = parts.Skip(1).ToArray();
        var method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
        if (method == null) throw new ArgumentException(typeName + " has no public " + methodName + " taking " + args.Length + " argument(s)");
        var button = _buttonFor(target, methodName);
        if (button != null) return "refused: " + parts[0] + ": its button " + button + " is hidden or not interactable";
        var values = method.GetParameters().Select((p, i) => _convert(args[i], p.ParameterType)).ToArray();
        method.Invoke(target, values);
        return null;
    }

    /// <summary>The components of that type name, shown or hidden, in scene order.</summary>
    static IEnumerable<Component> _all(string typeName)
    {
        return PlayerLoop.Roots().SelectMany(root => root.GetComponentsInChildren<Component>(true)).Where(c => c.GetType().Name == typeName);
    }

    /// <summary>The active, enabled components of that type name, in scene order.</summary>
    static IEnumerable<Component> _active(string typeName)
    {
        return _all(typeName).Where(c => c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled));
    }

    /// <summary>The first active component of that type name; else a hidden one, as a button may be wired to a
    /// screen that is not shown (the menu button to the main menu).</summary>
    static Component _find(string typeName)
    {
        return _active(typeName).FirstOrDefault() ?? _all(typeName).FirstOrDefault();
    }

    /// <summary>The name of the target's Button for that method (BtnRunLook for RunLook, YesBtn for OnYes) when
    /// it is hidden or not interactable, so that it can't be tapped; else null.</summary>
    static string _buttonFor(Component target, string methodName)
    {
        for (var t = target.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                string named = f.Name.Replace("Btn", "").Replace("Button", "");
                if (!typeof(Button).IsAssignableFrom(f.FieldType) || named.Length == 0 || !methodName.Contains(named)) continue;
                var button = (Button)f.GetValue(target);
                if (button && (!button.gameObject.activeInHierarchy || !button.interactable)) return f.Name;
            }
        return null;
    }

    /// <summary>The texts the current screen shows (its active Text components in scene order), and the popup's while it is up.</summary>
    public static string ScreenTexts()
    {
        var ui = UIManager.Instance;
        var screen = ui.GetComponentsInChildren<UIBase>().FirstOrDefault(s => s.GetScreenName() == ui.GetCurrentUI());
        var shown = new List<Component>();
        if (screen != null) shown.Add(screen);
        if (ui.QuestionPopup.gameObject.activeInHierarchy) shown.Add(ui.QuestionPopup);
        return string.Join(" | ", shown.SelectMany(s => s.GetComponentsInChildren<Text>()).Where(t => t.text.Length > 0).Select(t => t.text));
    }

    static object _convert(string text, Type type)
    {
        if (type.IsEnum) return Enum.Parse(type, text);
        if (type == typeof(StyleDataItem)) return DataManager.Instance.Styles.GetStyle(text);
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }
}
