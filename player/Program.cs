using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds the scene, then reads typed commands, one a line, each followed by a frame.
/// </summary>
public static class Program
{
    public const float FrameTime = 1f / 60f;

    private const string Help = @"Commands (each is followed by one frame of the game):
  spawn | kill | save | load | quit      the System menu's buttons
  feed | water                           the Care menu's buttons
  room next|back   hat next|back   colour next|back   page next|back
  spin                                   the Frog menu's button
  menu NAME        open or close a menu: System, Care, Room, Hats, Colours, Help, Frog, Volume
  volume NAME V    set a Volume slider (Master, Music, Effects) to V, from 0 to 1
  hover BUTTON     point at a button, named as its command (spawn, room next, menu Help); leave BUTTON
  mouse X Y        move the mouse to pixel X Y; press, release: its button
  key LETTER       press a key for one frame (A opens a file)
  wait SECONDS     let the game run
  show             print what is on screen
A button works only while it is on screen, that is while its menu is open.";

    public static void Main(string[] args)
    {
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        Console.WriteLine("Tomo: type help for the commands.");
        Scene scene = Start();
        for (string line; !Host.Quit && (line = Console.ReadLine()) != null;)
        {
            try
            {
                Run(scene, line);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                Console.WriteLine($"not understood: {line} (type help)");
            }
        }
    }

    /// <summary>
    /// Builds the scene and runs its first frame.
    /// </summary>
    public static Scene Start()
    {
        Scene scene = Scene.Build();
        Host.Frame(FrameTime);
        return scene;
    }

    public static void Run(Scene scene, string line)
    {
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        string verb = words[0].ToLowerInvariant(), rest = string.Join(" ", words.Skip(1));
        switch (verb)
        {
            case "help":
                Console.WriteLine(Help);
                break;
            case "show":
                foreach (GameObject g in Host.Objects.Where(g => g.transform.parent == null))
                    Show(g, "");
                break;
            case "wait":
                for (float t = 0f; t < Number(words[1]) - FrameTime / 2f && !Host.Quit; t += FrameTime)
                    Host.Frame(FrameTime);
                return;
            case "mouse":
                Host.Mouse(new Vector3(Number(words[1]), Number(words[2]), 0f));
                break;
            case "press":
            case "release":
                Host.Key(KeyCode.Mouse0, verb == "press");
                break;
            case "key":
                KeyCode key = rest.Length == 1 && char.IsLetter(rest[0]) ? (KeyCode)Enum.Parse(typeof(KeyCode), rest, true) : throw new FormatException();
                Host.Key(key, true);
                Host.Frame(FrameTime);
                Host.Key(key, false);
                // The host's message pump: lets Windows Forms take down a closed dialog's window.
                if (Environment.GetEnvironmentVariable("DISPLAY") != null)
                    System.Windows.Forms.Application.DoEvents();
                break;
            case "hover":
            case "leave":
                if (OnScreen(scene, rest))
                {
                    ButtonMaterialAnimator outline = scene.Buttons[rest].Object.GetComponent<ButtonMaterialAnimator>();
                    if (verb == "hover")
                        outline.AddOutline();
                    else
                        outline.RemoveOutline();
                }
                break;
            case "volume":
                if (!scene.Sliders.TryGetValue(words[1], out Slider slider))
                    Console.WriteLine("no slider " + words[1]);
                else if (!slider.gameObject.activeInHierarchy)
                    Console.WriteLine("the Volume menu is closed");
                else
                {
                    slider.value = Number(words[2]);
                    scene.Mixer.GetFloat(words[1], out float level);
                    Console.WriteLine($"{words[1]} volume {slider.value:0.00}: {level:0.0} dB");
                }
                break;
            default:
                if (OnScreen(scene, line.Trim()))
                {
                    scene.Buttons[line.Trim()].Click();
                    // Exit quits after a short wait in real time.
                    for (int i = 0; i < 600 && verb == "quit" && !Host.Quit; i++)
                        Host.Frame(FrameTime);
                }
                break;
        }
        Host.Frame(FrameTime);
    }

    private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    private static bool OnScreen(Scene scene, string button)
    {
        if (!scene.Buttons.TryGetValue(button, out Button b))
            Console.WriteLine($"unknown command or button: {button} (type help)");
        else if (!b.Object.activeInHierarchy)
            Console.WriteLine($"{button}: not on screen (open its menu first)");
        else
            return true;
        return false;
    }

    private static void Show(GameObject g, string indent)
    {
        if (!g.activeInHierarchy)
            return;
        Vector3 turn = g.transform.rotation.eulerAngles;
        string turned = turn.magnitude > 0.01f ? " turned " + turn : "";
        Console.WriteLine($"{indent}{g.name} {g.transform.position}{turned}{string.Concat(g.GetComponents<Component>().Select(Describe))}");
        for (int i = 0; i < g.transform.childCount; i++)
            Show(g.transform.GetChild(i).gameObject, indent + "  ");
    }

    private static string Describe(Component c) => c switch
    {
        TMP_Text text => $" text \"{text.text}\"",
        SpriteRenderer sprite => $" sprite {sprite.sprite?.texture?.name}",
        Renderer renderer => string.Concat(renderer.sharedMaterials.Select(Describe)),
        Image image => $" image {image.sprite?.texture?.name} fill {image.fillAmount:0.00}" + (image.material ? Describe(image.material) : ""),
        Slider slider => $" slider {slider.value:0.00}",
        Camera camera => $" fov {camera.fieldOfView:0.0}",
        Animator animator => " animator" + string.Concat(animator.parameters.Select(p => $" {p.Key}={p.Value}")),
        _ => ""
    };

    private static string Describe(Material m) => $" [{m.name}" + (m.mainTexture ? " texture " + m.mainTexture.name : "")
        + string.Concat(m.colors.Select(c => $" {c.Key} {c.Value}")) + string.Concat(m.floats.Select(f => $" {f.Key} {f.Value:0.###}")) + "]";
}
