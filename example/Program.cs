// The start: does Unity's part, building the scenes from code and running frames on typed commands.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Every command advances time in steps of this length: "wait 1" runs Math.Round(1 / 0.02) = 50
    /// frames, and each other input command runs exactly one.
    /// </summary>
    const float FrameLength = 0.02f;

    /// <summary>
    /// The position in this array is the build index that Host.Load and Build receive, so Build's
    /// checks on 0, 1 and 2 follow this order.
    /// </summary>
    static readonly string[] sScenes = { "Menu", "Level1", "GameOver" };

    // Made before any scene loads, so it stays out of them, as a prefab does.
    static readonly GameObject sMirrorPrefab = MakeMirror("Mirror", 0f, 0f, 0f);

    /// <summary>
    /// Loads the first scene, then feeds typed lines to Command until Application.Quit has set
    /// Host.Quit or input ends.
    /// </summary>
    static void Main()
    {
        Open(0);
        string line;
        while (!Host.Quit && (line = Console.ReadLine()) != null) Command(line);
    }

    /// <summary>
    /// Sets Host's scene list and builder on every call, so a test can reopen any scene; Host.Load
    /// builds it at once, before any frame runs.
    /// </summary>
    public static void Open(int index)
    {
        Host.Scenes = sScenes;
        Host.Build = Build;
        Host.Load(index);
    }

    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float[] n = new float[words.Length];
        // n[i] holds the i-th word after the command, and numbers is true only if every such word
        // parses. The key is then the command and its argument count, so "click 9 9" gives
        // "click/2". "wait" alone gives "wait/0" and an empty line gives "/-1"; these, like any
        // unparsable argument, reach the help text.
        bool numbers = words.Skip(1).Select((w, i) => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out n[i])).All(ok => ok);
        switch (numbers ? words.FirstOrDefault() + "/" + (words.Length - 1) : "")
        {
            case "wait/1":
                // Rounds to whole frames: "wait 0.3" runs 15, and a wait under 0.01 s runs none.
                for (int i = (int)Math.Round(n[0] / FrameLength); i > 0; i--) Host.Frame(FrameLength);
                return;
            case "show/0":
                Show();
                return;
            case "esc/0":
                Input.Key = KeyCode.Escape;
                // Key and button commands break to the single Host.Frame below, and the end of
                // that frame resets Input, so each press is seen by one frame only.
                break;
            case "click/2":
            case "rclick/2":
                Input.Button = words[0] == "click" ? 0 : 1;
                Input.mousePosition = new Vector3(n[0], n[1], 0f);
                break;
            default:
                Console.WriteLine("commands: wait S | click X Y | rclick X Y | esc | show");
                return;
        }
        Host.Frame(FrameLength);
    }

    static void Show()
    {
        foreach (GameObject o in Host.Objects.Where(o => o.activeInHierarchy))
        {
            string text = o.name + " at " + o.transform.position + " turn " + Turn(o.transform);
            Renderer ren = o.GetComponent<Renderer>();
            if (ren is LineRenderer line)
            {
                if (line.enabled) text += " line " + string.Join(" ", line.Points);
            }
            else if (ren != null) text += " colour " + ren.material.color;
            if (o.GetComponent<TextMesh>() is TextMesh mesh) text += " text " + mesh.color;
            Console.WriteLine(text);
        }
    }

    // Degrees about y, read off the object's x axis.
    public static double Turn(Transform t)
    {
        Vector3 right = t.rotation * new Vector3(1f, 0f, 0f);
        // A turn of a about y carries the x axis to (cos a, 0, -sin a), so Atan2(-z, x) gives a
        // back; Euler(0, 45, 0) yields 45. Adding 0.0 turns a rounded -0 into 0.
        return Math.Round(Math.Atan2(-right.z, right.x) * 180.0 / Math.PI) + 0.0;
    }

    static void Build(int index)
    {
        Console.WriteLine("scene " + sScenes[index]);
        // Euler(90, 0, 0) carries the camera's forward (0, 0, 1) to (0, -1, 0), so it looks
        // straight down. Level1 starts it at height 30, the other scenes at 20.
        Make("Main Camera", 0f, index == 1 ? 30f : 20f, 0f, 0f, typeof(Camera), typeof(CamShift)).transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        if (index == 1)
        {
            // A turn of 90 points the laser's forward along +x, from x = -12 toward Phylon 1 and
            // Mirror 1 on the z = 0 line.
            Make("Laser", -12f, 0f, 0f, 90f, typeof(Raycaster), typeof(LineDrawer), typeof(LineRenderer));
            MakePhylon("Phylon 1", -6f, 0f);
            MakePhylon("Phylon 2", 8f, -8f);
            MakeMirror("Mirror 1", 0f, 0f, 15f);
            MakeMirror("Mirror 2", 0f, -8f, 60f);
            Make("Arrow", 0f, 1f, 2f, 0f, typeof(ArrowTween));
        }
        else
        {
            // Menu and GameOver get this generator instead of fixed mirrors, fed with the
            // out-of-scene prefab.
            MenuMirrorGen gen = new GameObject("Mirror Generator").AddComponent<MenuMirrorGen>();
            gen.Range = new Vector2(-15f, 15f);
            gen.TopZ = 15f;
            gen.MirrorPrefab = sMirrorPrefab;
        }
        if (index == 0)
        {
            GuiMan gui = new GameObject("Gui", typeof(AudioSource)).AddComponent<GuiMan>();
            gui.mClickSfx = new AudioClip("Click");
            gui.ClickToPlayText = new GameObject("Click To Play", typeof(TextMesh), typeof(Flicker));
            gui.ClickToPlayText.SetActive(false);
            new GameObject("Menu Returner", typeof(MenuReturner));
            return;
        }
        // Level1 and GameOver share this Manager; only Level1 adds a MirrorMan and an AudioSource.
        GameObject manager = new GameObject("Manager", typeof(PhylonMan), typeof(MenuReturner));
        if (index == 1)
        {
            manager.AddComponent<AudioSource>();
            manager.AddComponent<MirrorMan>().MirrorTurnSfx = new AudioClip("Turn");
        }
    }

    static GameObject Make(string name, float x, float y, float z, float turn, params Type[] components)
    {
        GameObject obj = new GameObject(name, components);
        obj.transform.position = new Vector3(x, y, z);
        obj.transform.rotation = Quaternion.Euler(0f, turn, 0f);
        return obj;
    }

    static void MakePhylon(string name, float x, float z)
    {
        GameObject obj = Make(name, x, 0f, z, 0f, typeof(Renderer), typeof(SphereCollider));
        obj.tag = "Phylon";
        obj.AddComponent<AudioSource>().clip = new AudioClip("PowerOn");
        Phylon phylon = obj.AddComponent<Phylon>();
        phylon.ClearColor = new Color(0.2f, 0.2f, 0.2f, 1f);
        phylon.HitColor = Color.green;
    }

    // The Glass on the default layer bounces the beam; the Handle on layer 8 takes clicks.
    static GameObject MakeMirror(string name, float x, float z, float turn)
    {
        GameObject root = Make(name, x, 0f, z, turn, typeof(Mirror));
        foreach (int layer in new[] { 0, 8 })
        {
            GameObject part = new GameObject(layer == 0 ? "Glass" : "Handle") { tag = "Mirror", layer = layer };
            part.AddComponent<BoxCollider>().size = layer == 0 ? new Vector3(3f, 1f, 0.2f) : new Vector3(3.2f, 1.2f, 1f);
            // Setting parent after creation leaves the part's local position at zero and its
            // rotation at identity in this stub. Both boxes therefore sit at the root's centre and
            // turn with it.
            part.transform.parent = root.transform;
        }
        return root;
    }
}
