/*
 * Builds the scene with BuildScene, loads it into Engine and runs one frame so every active script
 * gets Awake and Start before any input. Each line of standard input then becomes one action.
 * Slider, click and dropdown change controls at once. Mouse, press and release only set Input, and
 * scripts see them during later "frames" runs. Show prints the screen as text from the floor
 * renderers, the draggable objects, the cursor marker, the active control page and the info panel.
 * Camera, Canvas, Dropdown and InfoPanel are static members of this partial class.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does Unity's part and no more. Builds the scene the scripts expect, as Unity's scene
/// loader would, then reads typed actions from standard input, one a line, and runs frames.
/// </summary>
public static partial class Program
{
    public static void Main()
    {
        // Numbers are parsed and printed with a dot decimal separator, whatever the host's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Engine.Load(BuildScene());
        Engine.RunFrame();
        string line;
        // ReadLine gives null at the end of input, which ends the program.
        while ((line = Console.ReadLine()) != null)
        {
            // Bad input also lands in the catch below, such as a missing word or a non-number.
            // Each line's failure is logged and the next line is still read.
            try
            {
                Act(line.Trim());
            }
            catch (Exception e)
            {
                // A UI event's exception is logged, as Unity's console does, and the program goes on.
                Debug.LogException(e);
            }
        }
    }

    /// <summary>
    /// frames N, dropdown N, slider NAME VALUE, click NAME, mouse X Y, press B, release B, show.
    /// </summary>
    internal static void Act(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        // The name is every word after the first, so names with spaces work: "click A B" looks for
        // "A B".
        string name = string.Join(" ", words.Skip(1));
        switch (words[0])
        {
            case "frames":
                // A count of zero or less runs no frame.
                for (int i = int.Parse(words[1]); i > 0; --i)
                {
                    Engine.RunFrame();
                }
                break;
            case "dropdown":
                // Unlike slider and click, this does not check visibility. The setter fires
                // listeners only when the index differs from the current one.
                Dropdown.value = int.Parse(words[1]);
                break;
            case "slider":
                // The last word is the value and the words between are the name. So "slider A B 3"
                // sets slider "A B" toward 3, clamped, rounded if whole, with listeners fired only
                // on change.
                Slider slider = Visible<Slider>(string.Join(" ", words.Skip(1).SkipLast(1)));
                if (slider != null)
                {
                    slider.value = float.Parse(words[words.Length - 1]);
                }
                break;
            case "click":
                Button button = Visible<Button>(name);
                if (button != null)
                {
                    button.onClick.Invoke();
                }
                break;
            case "mouse":
                // A screen pixel with the origin at bottom left.
                Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0.0f);
                break;
            case "press":
                // GetMouseButtonDown sees it only during the next frame run. Indexes other than 0
                // to 2 throw and are logged.
                Input.Press(int.Parse(words[1]));
                break;
            case "release":
                Input.Release(int.Parse(words[1]));
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown action: " + line);
                break;
        }
    }

    /// <summary>
    /// Prints the screen in words: the floor grid, the camera, the objects that can be dragged with
    /// their routes, the cursor marker, the shown control page and the info panel.
    /// </summary>
    private static void Show()
    {
        Console.WriteLine("screen");
        AStartManager manager = AStartManager.Instance;
        if (manager.WorldInfo != null)
        {
            int lengthX = manager.WorldInfo.LengthX;
            int tiles = Engine.Scene.Count(obj => obj.GetComponent<FloorScript>() != null);
            Console.WriteLine(string.Format("floor {0}x{1} ({2} tiles), top row first (. normal, A agent, G goal, W wall)", lengthX, manager.WorldInfo.LengthY, tiles));
            // Counting y down prints the top row first.
            for (int y = manager.WorldInfo.LengthY - 1; y >= 0; --y)
            {
                string row = "";
                for (int x = 0; x < lengthX; ++x)
                {
                    // Floors is row-major. With lengthX 10, tile (3, 2) is index 2*10+3 = 23. A
                    // tile prints the first letter of its material name, or '.' for "Normal".
                    string material = manager.Floors[y * lengthX + x].Renderer.material.name;
                    row += material == "Normal" ? '.' : material[0];
                }
                Console.WriteLine(string.Format("row {0,2} {1}", y, row));
            }
        }
        Console.WriteLine("camera " + Camera.transform.position);
        // Only active objects carrying CursorlHitScript are listed.
        foreach (GameObject obj in Engine.Scene.Where(obj => obj.activeInHierarchy && obj.GetComponent<CursorlHitScript>() != null))
        {
            Console.Write(obj.name + " " + Place(obj.transform.position));
            if (obj.GetComponent<TrackCanvasScript>() != null)
            {
                // The agent's second child is the label that TrackCanvasScript keeps over it.
                Console.Write(" label " + Pixel(obj.transform.GetChild(1).position));
            }
            LineRenderer line = obj.GetComponent<LineRenderer>();
            // A non-empty route goes on its own line under the object.
            if (line != null && line.positionCount > 0)
            {
                Console.WriteLine();
                Console.Write("route " + string.Join(" ", Enumerable.Range(0, line.positionCount).Select(i => line.GetPosition(i))));
            }
            Console.WriteLine();
        }
        // First throws if the scene has no object named CursorMarker.
        GameObject marker = Engine.Scene.First(obj => obj.name == "CursorMarker");
        Console.WriteLine(marker.activeInHierarchy ? "cursor " + Place(marker.transform.position) : "cursor hidden");
        for (int i = 0; i < Canvas.transform.childCount; ++i)
        {
            GameObject page = Canvas.transform.GetChild(i).gameObject;
            // Only Canvas children with a DropdownCallbackScript count as pages. Every active one
            // is printed.
            if (page.activeInHierarchy && page.GetComponent<DropdownCallbackScript>() != null)
            {
                Console.WriteLine("page " + page.name);
                for (int j = 0; j < page.transform.childCount; ++j)
                {
                    GameObject control = page.transform.GetChild(j).gameObject;
                    // A slider's label is the Text on its first child.
                    Console.WriteLine(control.GetComponent<Slider>() != null
                        ? "slider " + control.name + ": " + control.transform.GetChild(0).GetComponent<Text>().text
                        : "button " + control.name);
                }
            }
        }
        if (InfoPanel.gameObject.activeInHierarchy)
        {
            Console.WriteLine("info panel at " + Pixel(InfoPanel.position));
            for (int i = 0; i < InfoPanel.childCount; ++i)
            {
                string text = InfoPanel.GetChild(i).GetComponent<Text>().text;
                // Empty texts are skipped, and trailing newlines are trimmed so each text prints
                // as one block.
                if (text != "")
                {
                    Console.WriteLine(text.TrimEnd('\n'));
                }
            }
        }
    }

    private static string Place(Vector3 position)
    {
        return "world " + position + " screen " + Pixel(Camera.WorldToScreenPoint(position));
    }

    private static string Pixel(Vector3 position)
    {
        // F0 rounds to whole pixels: (412.6, 99.4) prints as (413, 99).
        return string.Format("({0:F0}, {1:F0})", position.x, position.y);
    }

    /// <summary>
    /// The named control if it is on screen; a hidden one is refused.
    /// </summary>
    private static T Visible<T>(string name) where T : Component
    {
        // This takes the first object with that name and component. If it or any parent is
        // inactive, it is refused rather than searched past.
        GameObject control = Engine.Scene.FirstOrDefault(obj => obj.name == name && obj.GetComponent<T>() != null);
        if (control == null || !control.activeInHierarchy)
        {
            Console.WriteLine(string.Format("refused: no {0} \"{1}\" on screen", typeof(T).Name.ToLower(), name));
            return null;
        }
        return control.GetComponent<T>();
    }
}
