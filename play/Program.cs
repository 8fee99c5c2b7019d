// ゲームの起動: エンジンの代わりに二つのシーンを組み立てて開き、入力の行でフレームを進め、画面を文字で表す
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public static class Program
{
    /// <summary>
    /// Do returns this text for any line it cannot read, and the tests compare against it word for
    /// word.
    /// </summary>
    const string Help = "lines: space | w | s | wait N | click NAME";

    /// <summary>
    /// Only these three words count as key presses, and each is held down for exactly one frame.
    /// </summary>
    static Dictionary<string, KeyCode> keys = new Dictionary<string, KeyCode>
    {
        { "space", KeyCode.Space },
        { "w", KeyCode.W },
        { "s", KeyCode.S }
    };

    /// <summary>
    /// Prints the opening screen, then runs one console line at a time until ReadLine returns null
    /// at end of input.
    /// </summary>
    static void Main()
    {
        Open();
        Console.WriteLine(Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Do(line));
        }
    }

    /// <summary>
    /// Both builders must be registered before the load; no frame is running here, so LoadScene
    /// clears the old objects and builds StartScene at once, which is how each test starts over.
    /// </summary>
    public static void Open()
    {
        SceneManager.AddScene("StartScene", BuildStartScene);
        SceneManager.AddScene("GameScene", BuildGameScene);
        SceneManager.LoadScene("StartScene");
    }

    // 一行を実行して画面を返す: キーは 1 フレーム、wait N は N 秒ぶんのフレーム、click は表示中のボタン
    public static string Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        KeyCode key;
        float seconds;
        if (words.Length == 1 && keys.TryGetValue(words[0], out key))
        {
            Engine.Frame(key);
        }
        else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
        {
            // Seconds become whole frames by rounding: wait 1.9 gives 1.9 × 64 = 121.6, so 122
            // frames, and wait 0.1 gives 6; zero or a negative number runs no frame but still
            // returns the screen.
            for (int i = (int)Math.Round(seconds / Engine.FrameTime); i > 0; i--)
            {
                Engine.Frame();
            }
        }
        else if (words.Length == 2 && words[0] == "click")
        {
            // Only active objects are searched, so a hidden button such as retry before time-up is
            // reported as not shown and no frame runs.
            Button button = Shown().Where(o => o.name == words[1]).Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null);
            if (button == null)
            {
                return "no button '" + words[1] + "' is shown";
            }
            // The listener runs outside a frame, so any scene it loads is built at once, and the
            // frame after it gives the new behaviours their Start.
            button.onClick.Invoke();
            Engine.Frame();
        }
        else
        {
            return Help;
        }
        return Screen();
    }

    // レンダラーの代わり: シーン名、表示中のテキストとボタン、スプライト、鬼のいる山、山ごとの石の数
    static string Screen()
    {
        List<GameObject> shown = Shown().ToList();
        List<string> lines = new List<string> { "[" + SceneManager.GetActiveScene().name + "]" };
        lines.Add(string.Join("  ", shown.Select(Label).Where(l => l != null)));
        // Each shown sprite renderer is written as object name and sprite name, such as oni=onib.
        lines.Add(string.Join("  ", shown.Where(o => o.GetComponent<SpriteRenderer>() != null).Select(o => o.name + "=" + o.GetComponent<SpriteRenderer>().sprite.name)));
        GameObject oni = shown.FirstOrDefault(o => o.name == "oni");
        if (oni != null)
        {
            // Oni.cs の位置は x = -6, -3, 0, 3, 6
            lines.Add("oni at pile " + ((int)Math.Round(oni.transform.position.x / 3f) + 3)
                + "  stones: " + string.Join(" ", Enumerable.Range(1, 5).Select(i => shown.Count(o => o.name == "stone" + i))));
        }
        return string.Join(Environment.NewLine, lines.Where(l => l != ""));
    }

    static IEnumerable<GameObject> Shown()
    {
        return Engine.Objects.Where(o => o.activeSelf);
    }

    /// <summary>
    /// Text comes before TextMesh Pro text, which comes before a button, so a button shows as its
    /// bracketed name only when it has no text component.
    /// </summary>
    static string Label(GameObject obj)
    {
        if (obj.GetComponent<Text>() != null)
        {
            return obj.GetComponent<Text>().text;
        }
        if (obj.GetComponent<TextMeshProUGUI>() != null)
        {
            return obj.GetComponent<TextMeshProUGUI>().text;
        }
        if (obj.GetComponent<Button>() != null)
        {
            return "[" + obj.name + "]";
        }
        return null;
    }

    static void BuildStartScene()
    {
        Start start = Add<Start>("start");
        start.gameObject.AddComponent<Button>().onClick.AddListener(start.StartGame);
    }

    // インスペクターの代わりに、スクリプトのフィールドへシーンのオブジェクトを入れる
    static void BuildGameScene()
    {
        GameManager gameManager = Add<GameManager>("gameManager");
        gameManager.text = Label("text", "残り時間");
        gameManager.time = Add<TextMeshProUGUI>("time");
        gameManager.s = Label("s", "秒");
        gameManager.score = Label("score", "スコア");
        gameManager.num = Add<TextMeshProUGUI>("num");
        gameManager.ten = Label("ten", "点");
        gameManager.clickspace = Label("clickspace", "スペースキーでスタート");
        gameManager.resultBackground = Add<SpriteRenderer>("resultBackground").gameObject;
        gameManager.resultBackground.GetComponent<SpriteRenderer>().sprite = Art("background");
        gameManager.result = Add<TextMeshProUGUI>("result");
        gameManager.retry = Add<Button>("retry");
        gameManager.retry.onClick.AddListener(gameManager.retry.gameObject.AddComponent<Retry>().RetryGame);
        gameManager.toStart = Add<Button>("tostart");
        gameManager.toStart.onClick.AddListener(gameManager.toStart.gameObject.AddComponent<ToStart>().ToStartScene);

        // 鬼は石より先に更新する
        Oni oni = Add<Oni>("oni");
        oni.gameManager = gameManager;
        oni.oni = oni.gameObject.AddComponent<SpriteRenderer>().sprite = Art("oni");
        oni.onib = Art("onib");
        for (int i = 1; i <= 5; i++)
        {
            // The script type is looked up by name in the assembly that holds Oni, so Stone1 to
            // Stone5 and Kid1 to Kid5 are separate classes whose fields are filled through Set.
            Component stone = Add("Stone" + i, "pile" + i);
            Set(stone, "gameManager", gameManager);
            // The prefab stays outside the scene, so it is neither shown nor updated; copies made
            // from it by Instantiate keep its name stoneN, which Screen counts.
            Set(stone, "stonePrefab", Engine.Prefab("stone" + i));
            Set(oni, "Stone" + i, stone);
            Component kid = Add("Kid" + i, "kid" + i);
            Set(kid, "stoneScript", stone);
            Set(kid, "gameManager", gameManager);
            Set(kid, "kid1", kid.gameObject.AddComponent<SpriteRenderer>().sprite = Art("kid1"));
            Set(kid, "kid2", Art("kid2"));
        }
    }

    static T Add<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    static Component Add(string script, string name)
    {
        return new GameObject(name).AddComponent(typeof(Oni).Assembly.GetType(script));
    }

    static void Set(Component script, string field, object value)
    {
        // Only public instance fields are found; for an unknown name GetField returns null and the
        // call throws a NullReferenceException.
        script.GetType().GetField(field).SetValue(script, value);
    }

    static Text Label(string name, string text)
    {
        Text label = Add<Text>(name);
        label.text = text;
        return label;
    }

    static Sprite Art(string name)
    {
        // A sprite here is only a name, which is all that Screen and the tests compare.
        return new Sprite { name = name };
    }
}
