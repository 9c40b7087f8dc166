// The console host: it plays the engine's part for the game and no more. It makes the scene (one
// object with GameplayMgr), then runs the commands read from standard input, one a line, at 30
// frames a second of game time. Messages, logs, ads and analytics print as they happen.
using System;
using System.Collections.Generic;
using System.Linq;
using Qarth;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;

const float FrameTime = 1 / 30f;

new GameObject("GameplayMgr").AddComponent<GameplayMgr>();
// The first frame starts the game, the second runs its first Update.
Engine.Frame(FrameTime);
Engine.Frame(FrameTime);
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
        continue;
    try
    {
        switch (words[0])
        {
            case "wait":
                for (int i = (int)Math.Round(float.Parse(words[1]) * 30); i > 0; i--)
                    Engine.Frame(FrameTime);
                break;
            case "tap":
                Engine.Tap();
                Engine.Frame(FrameTime);
                break;
            case "click":
                Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
                Engine.Frame(FrameTime);
                break;
            case "key":
                Engine.Press(Enum.Parse<KeyCode>(words[1]));
                Engine.Frame(FrameTime);
                break;
            case "open":
                TMonoSingleton<UIMgr>.S.OpenTopPanel(Enum.Parse<UIID>(words[1]), words.Skip(2).Select(w => (object)int.Parse(w)).ToArray());
                Engine.Frame(FrameTime);
                break;
            case "show":
                Show();
                break;
            case "quit":
                return;
            default:
                Console.WriteLine("commands: wait SECONDS | tap | click NAME [N] | key NAME | open UIID [ints] | show | quit");
                break;
        }
    }
    catch (Exception e)
    {
        // A mistyped command gets its message; anything else, where it came from.
        bool typo = e is FormatException || e is ArgumentException || e is IndexOutOfRangeException;
        Console.WriteLine("error: " + (typo ? e.Message : e.ToString()));
    }
}

static IEnumerable<Transform> Tree(Transform t)
{
    yield return t;
    for (int i = 0; i < t.childCount; i++)
        foreach (Transform child in Tree(t.GetChild(i)))
            yield return child;
}

static string PathOf(Transform t, Transform top)
{
    return t == top ? t.name : PathOf(t.parent, top) + "/" + t.name;
}

// The N-th active, interactable button whose path (names from its panel down, joined by '/') ends
// with name.
static void Click(string name, int n)
{
    Transform ui = TMonoSingleton<UIMgr>.S.transform;
    Button button = Tree(ui).Skip(1).Where(t => t.gameObject.activeInHierarchy)
        .Select(t => t.GetComponent<Button>()).Where(b => b != null && b.interactable)
        .Where(b => ("/" + PathOf(b.transform, ui)).EndsWith("/" + name)).Skip(n - 1).FirstOrDefault();
    if (button == null)
        Console.WriteLine("no active, interactable button " + name);
    else
        button.onClick.Invoke();
}

static void Show()
{
    Transform ui = TMonoSingleton<UIMgr>.S.transform;
    foreach (Transform t in Tree(ui).Skip(1).Where(t => t.gameObject.activeInHierarchy))
    {
        string path = PathOf(t, ui).Substring(ui.name.Length + 1);
        Text text = t.GetComponent<Text>();
        Button button = t.GetComponent<Button>();
        if (t.parent == ui)
            Console.WriteLine("panel " + path);
        if (text != null)
            Console.WriteLine($"  {path}: {text.text}");
        if (button != null)
            Console.WriteLine($"  {path} [button{(button.interactable ? "" : ", disabled")}]");
    }
    foreach (GameObject root in Engine.Roots)
        Console.WriteLine($"{root.name}: {Tree(root.transform).Skip(1).Count(t => t.gameObject.activeInHierarchy)} active below");
}
