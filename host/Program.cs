// The engine's host part (Unity is not rebuilt here): it loads the scenes, reads one command a line,
// turns it into a frame's input or a physics event, runs the frames and shows what is on screen.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

PlayerPrefs.Open("PlayerPrefs.txt");
Host.Begin(args.FirstOrDefault() == "demo");
for (string line; !PlayerLoop.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit";) {
    try {
        Host.Run(line);
    }
    catch (Exception e) {
        Console.WriteLine(e.Message);
    }
}

public static class Host {
    const float frame = 0.02f;

    /// <summary>Loads the menu, with the level after it in build order, or the particle showcase alone, and runs its first frame.</summary>
    public static void Begin(bool demo) {
        PlayerLoop.Start(demo ? new Action[] { Scenes.Demo } : new Action[] { Scenes.Menu, Scenes.Level });
        PlayerLoop.Frame(frame);
    }

    /// <summary>Runs one command; each runs at least one frame, and a click or a physics event comes in its last.</summary>
    public static void Run(string line) {
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : "";
        GameObject car = GameObject.FindGameObjectWithTag("Player");
        Action events = null;
        switch (words[0]) {
            case "press":
                Button button = PlayerLoop.objects.Where(o => o.name == arg && o.activeInHierarchy).Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null && b.interactable);
                events = button?.onClick ?? throw new Exception("no button to press: " + arg);
                break;
            case "key":
                KeyCode key = Enum.Parse<KeyCode>(arg);
                Input.keyDown = key;
                PlayerLoop.Frame(frame);
                Input.keyUp = key;
                break;
            case "click":
            case "drag":
                Input.mouseDown = true;
                PlayerLoop.Frame(frame);
                Input.mouseUp = true;
                if (words[0] == "drag") Input.mousePosition += new Vector3(10, 0, 0);
                break;
            case "tap":
            case "swipe":
                Input.touches = new[] { new Touch { phase = TouchPhase.Began } };
                PlayerLoop.Frame(frame);
                if (words[0] == "swipe") {
                    Input.touches = new[] { new Touch { phase = TouchPhase.Moved } };
                    PlayerLoop.Frame(frame);
                }
                Input.touches = new[] { new Touch { phase = TouchPhase.Ended } };
                break;
            case "wait":
                for (int i = 1; i < Math.Round(float.Parse(arg) / frame); i++) PlayerLoop.Frame(frame);
                break;
            case "drive":
                Find("Player", car).GetComponent<RCCCarControllerV2>().speed = float.Parse(arg);
                break;
            case "hit":
                car = Find("Player", car);
                GameObject other = Find(arg, GameObject.Find(arg));
                Vector3 point = other.transform.position;
                ContactPoint contact = new ContactPoint { thisCollider = car.GetComponent<Collider>(), otherCollider = other.GetComponent<Collider>(), point = point, normal = (car.transform.position - point).normalized };
                events = () => PlayerLoop.Send(car, "OnCollisionEnter", new Collision { gameObject = other, contacts = new[] { contact } });
                break;
            case "enter":
            case "exit":
                car = Find("Player", car);
                Collider trigger = Find(arg, GameObject.Find(arg)).GetComponent<Collider>();
                events = () => PlayerLoop.Send(car, words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", trigger);
                break;
            case "show":
                break;
            default:
                throw new Exception("unknown command: " + words[0]);
        }
        // A scene that a command loads runs its first frame (its Starts) before the next command.
        if (PlayerLoop.Frame(frame, events)) PlayerLoop.Frame(frame);
        if (words[0] == "show") Show();
    }

    static GameObject Find(string name, GameObject obj) => obj ?? throw new Exception("nothing active is named " + name);

    /// <summary>The active objects as an indented tree, then the time scale and the sound.</summary>
    static void Show() {
        foreach (GameObject root in PlayerLoop.objects.Where(o => o.transform.parent == null)) Show(root, "");
        Console.WriteLine($"timeScale {Time.timeScale}, audio paused {AudioListener.pause}");
    }

    static void Show(GameObject obj, string indent) {
        if (!obj.activeSelf) return;
        string line = indent + obj.name;
        Text text = obj.GetComponent<Text>();
        Image image = obj.GetComponent<Image>();
        Button button = obj.GetComponent<Button>();
        if (text != null) line += $" \"{text.text}\" {text.color}";
        if (image != null) line += $" image {image.sprite?.name ?? "-"} fill {image.fillAmount:F2}";
        if (button != null) line += button.interactable ? " [button]" : " [button, locked]";
        if (obj.GetComponent<Camera>() != null || obj.tag == "Player" || obj.GetComponent<CarRotation>() != null)
            line += $" at {obj.transform.position} turned {obj.transform.rotation}";
        if (obj.GetComponent<Rigidbody>()?.isKinematic == true) line += " [frozen]";
        if (obj.GetComponent<MeshRenderer>() != null) line += " material " + obj.GetComponent<MeshRenderer>().material.name;
        if (obj.GetComponent<AudioSource>()?.enabled == false) line += " [audio off]";
        if (obj.GetComponent<RCCCarCamera>()?.enabled == false) line += " [follow off]";
        Console.WriteLine(line);
        for (int i = 0; i < obj.transform.childCount; i++) Show(obj.transform.GetChild(i).gameObject, indent + "  ");
    }
}
