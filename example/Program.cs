// The host: plays Unity's part for the game. It loads a scene, runs the frames and passes on the
// player's typed commands, one a line, until end of input or the game quits.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : null);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Console.Write(Command(line));
        }
        if (Engine.QuitRequested)
        {
            Console.WriteLine("quit");
        }
        return 0;
    }

    // Loads the named scene, or build index 0, as the editor's Play does.
    public static void Start(string scene)
    {
        Scenes.Register();
        Engine.QuitRequested = false;
        SceneManager.LoadScene(scene ?? Scenes.Build[0]);
        Engine.Frame();
    }

    // Runs one command and returns what it prints. A scene asked for takes effect in the next
    // frame: that frame runs too, so the player sees the scene.
    public static string Command(string line)
    {
        string printed = Run(line);
        if (Engine.SceneLoadPending && !Engine.QuitRequested)
        {
            Engine.Frame();
        }
        return printed;
    }

    static string Run(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "":
                return "";
            case "press":
                string refused = Engine.Press(rest);
                if (refused != null)
                {
                    return refused + "\n";
                }
                // Down for a frame, then released.
                Engine.Frame();
                Engine.Frame();
                return "";
            case "click":
            case "move":
                float[] point = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
                if (words[0] == "click")
                {
                    Engine.Click(point[0], point[1]);
                }
                else
                {
                    Engine.SetMouse(point[0], point[1]);
                }
                Engine.Frame();
                return "";
            case "key":
                Engine.PressKey(Enum.Parse<KeyCode>(rest));
                Engine.Frame();
                return "";
            case "wait":
                int frames = (int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) / Engine.FrameTime);
                for (int i = 0; i < frames && !Engine.QuitRequested; i++)
                {
                    Engine.Frame();
                }
                return "";
            case "show":
                return Show(rest);
            default:
                return "unknown command: " + words[0] + "\n";
        }
    }

    // Each active object whose path holds the text, with what a player would see of it.
    static string Show(string text)
    {
        StringBuilder shown = new StringBuilder();
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            foreach (Transform obj in root.GetComponentsInChildren<Transform>())
            {
                string path = Engine.Path(obj.gameObject);
                if (!path.Contains(text))
                {
                    continue;
                }
                shown.Append($"{path} {obj.position} tag={obj.gameObject.tag} layer={LayerMask.LayerToName(obj.gameObject.layer)}");
                SpriteRenderer renderer = obj.GetComponent<SpriteRenderer>();
                Image image = obj.GetComponent<Image>();
                TextMeshProUGUI label = obj.GetComponent<TextMeshProUGUI>();
                Button button = obj.GetComponent<Button>();
                Animator animator = obj.GetComponent<Animator>();
                if (renderer != null && renderer.sprite != null)
                {
                    shown.Append(" sprite=" + renderer.sprite.name);
                }
                if (image != null)
                {
                    shown.Append((image.sprite != null ? " sprite=" + image.sprite.name : "") + " fill=" + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) + Colour(image.color));
                }
                if (label != null)
                {
                    shown.Append($" text=\"{label.text}\"" + Colour(label.color));
                }
                if (button != null)
                {
                    shown.Append(" interactable=" + button.interactable);
                }
                if (animator != null && animator.TrueParameters.Any())
                {
                    shown.Append(" animator=" + string.Join(",", animator.TrueParameters));
                }
                shown.Append('\n');
            }
        }
        return shown.ToString();
    }

    // An Image's or a text's colour, where it isn't white.
    static string Colour(Color color)
    {
        return color.Equals(Color.white) ? "" : string.Format(CultureInfo.InvariantCulture, " color=({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", color.r, color.g, color.b, color.a);
    }
}
