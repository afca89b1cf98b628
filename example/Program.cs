using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host: loads the scene named on the command line (Menu when none) and reads commands, one a
/// line: "Type.Method [args]" taps, "wait SECONDS" and "screen".
/// </summary>
public static class Program
{
    const float FrameLength = 1 / 60f;

    public static void Main(string[] args)
    {
        Scenes.Register();
        var scene = args.Length > 0 ? args[0] : "Menu";
        if (!SceneManager.buildList.Exists(s => s.name == scene))
        {
            Console.WriteLine("No scene " + scene + "; the scenes are Menu, Game and TestAds");
            return;
        }
        SceneManager.LoadScene(scene);
        PlayerLoop.RunFrame(FrameLength);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Console.Write(Run(line));
            }
            catch (Exception e)
            {
                // As the engine logs a script's exception and goes on.
                Console.WriteLine("Exception: " + (e.InnerException ?? e).Message);
            }
        }
    }

    /// <summary>Runs one command and returns what it prints.</summary>
    public static string Run(string command)
    {
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        if (words[0] == "screen") return Screen();
        if (words[0] == "wait")
        {
            for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameLength); i > 0; i--)
                PlayerLoop.RunFrame(FrameLength);
            return "";
        }
        return Tap(words[0], words.Skip(1).ToArray());
    }

    /// <summary>Calls the public method on the first active object of the class, then runs a frame.</summary>
    static string Tap(string target, string[] args)
    {
        int dot = target.LastIndexOf('.');
        string typeName = dot < 0 ? target : target.Substring(0, dot), methodName = target.Substring(dot + 1);
        var type = ComponentType(typeName);
        if (type == null) return "No class " + typeName + "\n";
        var method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(m => m.Name == methodName
            && m.GetParameters().Count(p => !p.IsOptional) <= args.Length && args.Length <= m.GetParameters().Length);
        if (method == null) return "No method " + typeName + "." + methodName + " taking " + args.Length + " arguments\n";
        var target0 = UnityEngine.Object.FindObjectOfType(type);
        if (target0 == null) return "No active " + typeName + "\n";
        var parameters = method.GetParameters();
        var values = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
        {
            var p = parameters[i].ParameterType;
            if (i >= args.Length) values[i] = parameters[i].DefaultValue;
            else if (p.IsEnum) values[i] = Enum.Parse(p, args[i], true);
            else if (!typeof(Component).IsAssignableFrom(p)) values[i] = Convert.ChangeType(args[i], p, CultureInfo.InvariantCulture);
            else
            {
                // A component argument names a class: that component of its first active object.
                var argType = ComponentType(args[i]);
                if (argType == null) return "No class " + args[i] + "\n";
                var holder = (Component)UnityEngine.Object.FindObjectOfType(argType);
                if (holder == null) return "No active " + args[i] + "\n";
                values[i] = typeof(Component).GetMethod(nameof(Component.GetComponent)).MakeGenericMethod(p).Invoke(holder, null);
            }
        }
        method.Invoke(target0, values);
        PlayerLoop.RunFrame(FrameLength);
        return "";
    }

    /// <summary>The game's component class of that name, or null.</summary>
    static Type ComponentType(string name) =>
        typeof(Bot).Assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));

    /// <summary>
    /// The UI that shows: each active object under the Canvas, indented by depth, with a Text's text,
    /// an Image's sprite name and "(disabled)" on a Button that is not interactable.
    /// </summary>
    public static string Screen()
    {
        var screen = new StringBuilder();
        if (Scenes.canvas != null) Print(Scenes.canvas.transform, 0, screen);
        return screen.ToString();
    }

    static void Print(Transform t, int depth, StringBuilder screen)
    {
        if (!t.gameObject.activeSelf) return;
        screen.Append(new string(' ', depth * 2)).Append(t.name);
        var text = t.GetComponent<Text>();
        if (text != null) screen.Append(": ").Append(text.text.Replace("\n", "\\n"));
        var image = t.GetComponent<Image>();
        if (image != null && image.sprite != null) screen.Append(" [").Append(image.sprite.name).Append(']');
        var button = t.GetComponent<Button>();
        if (button != null && !button.interactable) screen.Append(" (disabled)");
        screen.Append('\n');
        for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), depth + 1, screen);
    }
}
