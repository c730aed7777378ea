using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Sirenix.OdinInspector;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>The typed commands: touches, buttons, back, waiting, app pause and quit, scenes, look.</summary>
public static class Commands
{
    const string Help = @"commands:
  down X Y | drag X Y | up X Y   touch at screen pixels (the screen is 1080 x 1920, 0 0 bottom left)
  press NAME [N]                press the active button (or toggle) named NAME (the Nth of that name)
  type NAME TEXT                type TEXT into the input field named NAME
  back                          the device's back key
  wait SECONDS                  let that much game time pass
  pause | resume | quit         the app goes to the background, comes back, quits
  load N                        load scene N
  look                          print the screen
  records                       print what the outside services' stand-ins were asked
  button OBJECT METHOD          run an inspector [Button] method of a named object or asset
  help";

    public static void Run(TextReader input, TextWriter output)
    {
        string line;
        while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
        {
            if (line.Trim().Length > 0 && !line.TrimStart().StartsWith("#"))
            {
                output.WriteLine(Execute(line.Trim()));
            }
        }
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    public static string Execute(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w[0])
            {
                case "down":
                    Touches.Down(new Vector2(F(w[1]), F(w[2])));
                    break;
                case "drag":
                    Touches.Drag(new Vector2(F(w[1]), F(w[2])));
                    break;
                case "up":
                    Touches.Up(new Vector2(F(w[1]), F(w[2])));
                    break;
                case "press":
                    return Press(string.Join(" ", w.Skip(1)));
                case "type":
                    InputField field = Object.FindObjectsOfType<InputField>().FirstOrDefault(f => f.name == w[1]);
                    if (field == null)
                    {
                        return "no input field " + w[1];
                    }
                    field.text = string.Join(" ", w.Skip(2));
                    break;
                case "back":
                    Engine.KeyDown(KeyCode.Escape);
                    break;
                case "wait":
                    Engine.Wait(F(w[1]));
                    return "waited " + w[1] + " s";
                case "pause":
                    Engine.ApplicationFocus(false);
                    Engine.ApplicationPause(true);
                    break;
                case "resume":
                    Engine.ApplicationPause(false);
                    Engine.ApplicationFocus(true);
                    break;
                case "quit":
                    Application.Quit();
                    return "quit";
                case "load":
                    SceneManager.LoadScene(int.Parse(w[1]));
                    break;
                case "look":
                    return Look.Screen();
                case "records":
                    return Records.Text();
                case "button":
                    return InspectorButton(w[1], w[2]);
                case "help":
                    return Help;
                default:
                    return "unknown command: " + w[0] + " (help lists them)";
            }
            Engine.Step();
            return "ok";
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            return "bad command: " + line + " (help lists them)";
        }
    }

    static string Press(string name)
    {
        // "NAME N" presses the Nth active button of that name, in the order they were made.
        int nth = 1;
        string[] words = name.Split(' ');
        if (words.Length > 1 && int.TryParse(words[^1], out int n) && !Object.FindObjectsOfType<Button>().Any(b => b.name == name))
        {
            nth = n;
            name = string.Join(" ", words[..^1]);
        }
        Button button = Object.FindObjectsOfType<Button>().Where(b => b.name == name && b.isActiveAndEnabled).Skip(nth - 1).FirstOrDefault();
        Toggle toggle = Object.FindObjectsOfType<Toggle>().FirstOrDefault(t => t.name == name && t.isActiveAndEnabled);
        if (button != null && button.interactable)
        {
            // As the EventSystem does, an exception thrown by a click's listener is logged and play goes on.
            try
            {
                button.onClick.Invoke();
            }
            catch (Exception e)
            {
                Engine.Exceptions.Add(e);
                Console.Error.WriteLine("Exception: " + e);
            }
        }
        else if (toggle != null && toggle.interactable)
        {
            toggle.isOn = !toggle.isOn;
        }
        else
        {
            return "no active button " + name;
        }
        Engine.Step();
        return "pressed " + name;
    }

    /// <summary>Runs an Odin [Button] method of a scene object or asset, as the inspector would.</summary>
    static string InspectorButton(string objectName, string methodName)
    {
        var targets = Object.FindObjectsOfType<MonoBehaviour>(true).Where(m => m.name == objectName).Cast<object>()
            .Concat(Host.assets.Where(a => a.name == objectName));
        foreach (object target in targets)
        {
            MethodInfo method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == methodName && m.IsDefined(typeof(ButtonAttribute), true));
            if (method != null)
            {
                object[] args = method.GetParameters().Select(p => p.HasDefaultValue ? p.DefaultValue : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
                method.Invoke(method.IsStatic ? null : target, args);
                Engine.Step();
                return "ran " + objectName + "." + methodName;
            }
        }
        return "no [Button] " + methodName + " on " + objectName;
    }
}
