/*
 * Drives the game with the same lines the console takes, through Program.Do, and checks
 * Engine.Objects and the fields wired into GameManager. xUnit makes a new GameTests for each test,
 * so the constructor's Program.Open rebuilds StartScene and clears the objects and coroutines left
 * by the previous test. OpenGame loads GameScene directly and gives every kid one fixed pace
 * before its first frame. Frame counts follow from a 1/64-second frame, so wait N runs round(N ×
 * 64) frames.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// シーンとフレームループは静的なので、テストは一つのクラスで順に走らせる
public class GameTests
{
    public GameTests()
    {
        Program.Open();
    }

    /// <summary>
    /// Runs the lines in order and returns only the last screen.
    /// </summary>
    static string Do(params string[] lines)
    {
        string screen = null;
        foreach (string line in lines)
        {
            screen = Program.Do(line);
        }
        return screen;
    }

    static T Find<T>() where T : Component
    {
        // Returns the first match in object order and throws when no object has the component.
        return Engine.Objects.Select(o => o.GetComponent<T>()).First(c => c != null);
    }

    static GameObject[] Stones(int pile)
    {
        return Engine.Objects.Where(o => o.name == "stone" + pile).ToArray();
    }

    static int[] Piles()
    {
        return Enumerable.Range(1, 5).Select(i => Stones(i).Length).ToArray();
    }

    static string Sprite(string name)
    {
        return Engine.Objects.First(o => o.name == name).GetComponent<SpriteRenderer>().sprite.name;
    }

    // Start.StartGame と同じく GameScene を読み込み、最初のフレームの前に子どもの速さを固定する
    static GameManager OpenGame(float pace)
    {
        // Called outside a frame, so the scene is built here and no Start has run when the speeds
        // are set.
        SceneManager.LoadScene("GameScene");
        foreach (GameObject kid in Engine.Objects.Where(o => o.name.StartsWith("kid")))
        {
            // The kid scripts are five separate classes found by name, so dynamic sets minSpeed
            // and maxSpeed without naming them; the kid's only MonoBehaviour is its script.
            dynamic script = kid.GetComponent<MonoBehaviour>();
            script.minSpeed = pace;
            script.maxSpeed = pace;
        }
        return Find<GameManager>();
    }

    [Fact]
    public void StartButtonOpensTheGame()
    {
        Assert.Equal("StartScene", SceneManager.GetActiveScene().name);
        Do("click start");
        GameManager gameManager = Find<GameManager>();
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        Assert.Equal("30.0", gameManager.time.text);
        Assert.Equal("0", gameManager.num.text);
        Assert.True(gameManager.clickspace.gameObject.activeSelf);
    }

    [Fact]
    public void SpaceStartsTheCountdown()
    {
        Do("click start", "wait 1");
        GameManager gameManager = Find<GameManager>();
        Assert.Equal("30.0", gameManager.time.text);
        // The countdown stays at 30.0 until space, then drops by the two waited seconds.
        Do("space", "wait 2");
        Assert.False(gameManager.clickspace.gameObject.activeSelf);
        Assert.Equal("28.0", gameManager.time.text);
    }

    [Fact]
    public void KidsStackStonesAfterSpace()
    {
        OpenGame(0.5f);
        // 122 frames without space leave every pile empty.
        Do("wait 1.9");
        Assert.Equal(new[] { 0, 0, 0, 0, 0 }, Piles());
        Do("space", "wait 0.1");
        Assert.Equal(new[] { 1, 1, 1, 1, 1 }, Piles());
        Assert.Equal("kid2", Sprite("kid3"));
        Do("wait 0.2");
        Assert.Equal("kid1", Sprite("kid3"));
        Do("wait 10");
        Assert.Equal(new[] { 10, 10, 10, 10, 10 }, Piles());
        float[] heights = Stones(1).Select(o => o.transform.position.y).OrderBy(y => y).ToArray();
        Assert.Equal(-4.3f, heights[0], 3);
        // Each height, paired with the one below it, must differ from it by 0.3 to three decimals.
        Assert.All(heights.Skip(1).Zip(heights), pair => Assert.Equal(0.3f, pair.First - pair.Second, 3));
        Assert.All(Stones(1), o => Assert.Equal(-7f, o.transform.position.x));
    }

    [Fact]
    public void OniMovesBetweenThePilesAndStopsAtTheEnds()
    {
        Do("click start");
        Transform oni = Find<Oni>().transform;
        Assert.Equal(new Vector3(0f, -0.5f, 0f), oni.position);
        // The oni starts at pile 3 and moves one pile per key, 3 in x and 1.5 in y; a key past
        // pile 5 or pile 1 leaves it in place.
        Do("w", "w");
        Assert.Equal(new Vector3(6f, 2.5f, 0f), oni.position);
        Assert.Contains("oni at pile 5", Do("w"));
        Assert.Equal(new Vector3(6f, 2.5f, 0f), oni.position);
        Do("s", "s", "s", "s");
        Assert.Equal(new Vector3(-6f, -3.5f, 0f), oni.position);
        Assert.Contains("oni at pile 1", Do("s"));
        Assert.Equal(new Vector3(-6f, -3.5f, 0f), oni.position);
    }

    [Fact]
    public void SpaceSmashesThePileAtTheOni()
    {
        GameManager gameManager = OpenGame(0.25f);
        // At pace 0.25, 1.25 seconds stack five stones per pile; space then clears only pile 3,
        // where the oni stands, and five stones pay 3 points.
        Do("space", "wait 1.25");
        Assert.Equal(new[] { 5, 5, 5, 5, 5 }, Piles());
        Do("space");
        Assert.Equal(new[] { 5, 5, 0, 5, 5 }, Piles());
        Assert.Equal("3", gameManager.num.text);
        Assert.Equal("onib", Sprite("oni"));
        Do("wait 0.2");
        Assert.Equal("oni", Sprite("oni"));
    }

    [Fact]
    public void FullPileBreaksAfterRepeatedSpaceForThirtyPoints()
    {
        GameManager gameManager = OpenGame(0.1f);
        // Pace 0.1 fills pile 3 to 10 within 2 seconds; a full pile survives two presses and
        // breaks on the third for 30 points.
        Do("space", "wait 2", "space", "space");
        Assert.Equal(10, Piles()[2]);
        Assert.Equal("0", gameManager.num.text);
        Do("space");
        Assert.Equal(0, Piles()[2]);
        Assert.Equal("30", gameManager.num.text);
    }

    [Fact]
    public void TimeUpShowsTheResultAndStopsThePlay()
    {
        GameManager gameManager = OpenGame(3.5f);
        // The waits add up to more than the 30.0 seconds shown at the start, so the time runs out.
        Do("space", "wait 10", "space", "wait 21");
        Assert.All(new Component[] { gameManager.text, gameManager.time, gameManager.s, gameManager.score, gameManager.num, gameManager.ten },
            c => Assert.False(c.gameObject.activeSelf));
        Assert.Equal("1点", gameManager.result.text);
        Assert.All(new GameObject[] { gameManager.result.gameObject, gameManager.resultBackground, gameManager.retry.gameObject, gameManager.toStart.gameObject },
            o => Assert.True(o.activeSelf));
        Assert.Equal(new[] { 8, 8, 6, 8, 8 }, Piles());
        // After time-up, neither space nor waiting changes the piles or the result.
        Do("space", "wait 4");
        Assert.Equal(new[] { 8, 8, 6, 8, 8 }, Piles());
        Assert.Equal("1点", gameManager.result.text);
    }

    [Fact]
    public void RetryOpensAFreshGame()
    {
        Do("click start", "space", "wait 5");
        // Before time-up retry is hidden, so the click is refused and no frame runs.
        Assert.Equal("no button 'retry' is shown", Do("click retry"));
        Do("wait 26", "click retry");
        GameManager gameManager = Find<GameManager>();
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        Assert.False(gameManager.result.gameObject.activeSelf);
        Assert.Equal(new[] { 0, 0, 0, 0, 0 }, Piles());
        Do("wait 1");
        Assert.Equal("30.0", gameManager.time.text);
        Assert.Equal("0", gameManager.num.text);
        Assert.True(gameManager.clickspace.gameObject.activeSelf);
    }

    [Fact]
    public void ToStartOpensTheStartScene()
    {
        Do("click start", "space", "wait 31", "click tostart");
        Assert.Equal("StartScene", SceneManager.GetActiveScene().name);
        Assert.NotNull(Find<Start>());
    }

    [Fact]
    public void LinesThatAreNoKeyWaitOrShownButtonChangeNothing()
    {
        Do("click start");
        // An unknown word and a wait with no number both return the help text.
        Assert.Equal("lines: space | w | s | wait N | click NAME", Do("jump"));
        Assert.Equal("lines: space | w | s | wait N | click NAME", Do("wait soon"));
        // The start object was cleared along with StartScene, so its button can no longer be
        // clicked.
        Assert.Equal("no button 'start' is shown", Do("click start"));
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AddScorePaysByThePileSize()
    {
        Do("click start");
        GameManager gameManager = Find<GameManager>();
        // Each row pairs a pile size with the points AddScore adds for it, e.g. 7 stones add 5 and
        // 10 add 30; each gain is measured from the score before the call.
        int[,] table = { { 0, 0 }, { 1, 1 }, { 3, 1 }, { 4, 3 }, { 6, 3 }, { 7, 5 }, { 8, 5 }, { 9, 10 }, { 10, 30 } };
        for (int i = 0; i < table.GetLength(0); i++)
        {
            int before = int.Parse(gameManager.num.text);
            gameManager.AddScore(table[i, 0]);
            Assert.Equal(before + table[i, 1], int.Parse(gameManager.num.text));
        }
    }
}
