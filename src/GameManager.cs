/*
 * Runs a 30-second round: it waits for Space, counts the timer down each frame into a one-decimal
 * readout, then swaps the in-game text for a result panel showing the score. Other scripts poll
 * IsGameStarted and GetTime to decide whether to act. Cleared stacks are reported through
 * AddScore, which turns a stack size into points and refreshes the number display.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GameManager : MonoBehaviour
{
    public Text text;
    public TextMeshProUGUI time; // 滑らかに時間を更新するためのテキスト
    /// <summary>
    /// Seconds left in the round. It is clamped at 0, so other scripts treat GetTime() &gt; 0 as
    /// the test that the round is still running.
    /// </summary>
    private float timer = 30f;
    public Text s;
    public Text score;
    public TextMeshProUGUI num;
    public Text ten;
    public Text clickspace;

    public GameObject resultBackground;
    public TextMeshProUGUI result;
    public Button toStart;
    public Button retry;
    private int scoreValue = 0;
    private bool gameStarted = false;

    void Start()
    {
        UpdateTime();
        UpdateScore();
        // The result panel and its buttons stay hidden until the timer reaches zero.
        result.gameObject.SetActive(false);
        toStart.gameObject.SetActive(false);
        retry.gameObject.SetActive(false);
        resultBackground.gameObject.SetActive(false);
    }

    void Update()
    {
        if (!gameStarted)
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                gameStarted = true;
                clickspace.gameObject.SetActive(false);
            }
        }
        else
        {
            if (timer > 0f)
            {
                timer -= Time.deltaTime;
                // Clamping keeps the readout at 0.0 instead of a negative value, and the next
                // frame takes the result branch.
                if (timer < 0f)
                {
                    timer = 0f;
                }
                UpdateTime();
            }
            else
            {
                // Runs on every frame after time runs out, so the panel stays shown and the result
                // text is rewritten each frame.
                text.gameObject.SetActive(false);
                time.gameObject.SetActive(false);
                s.gameObject.SetActive(false);
                score.gameObject.SetActive(false);
                num.gameObject.SetActive(false);
                ten.gameObject.SetActive(false);
                result.gameObject.SetActive(true);
                toStart.gameObject.SetActive(true);
                retry.gameObject.SetActive(true);
                resultBackground.gameObject.SetActive(true);
                result.text = scoreValue.ToString() + "点";
            }
        }
    }

    void UpdateTime()
    {
        time.text = timer.ToString("F1");
    }

    /// <summary>
    /// Maps a stack size to points: 1-3 gives 1, 4-6 gives 3, 7-8 gives 5, 9 gives 10 and 10 gives
    /// 30. A count of 0, a negative count or one over 10 adds nothing. For example, 5 stones add 3.
    /// </summary>
    public void AddScore(int stonesCount)
    {
        int addScore = 0;

        if (stonesCount >= 1 && stonesCount <= 3)
        {
            addScore = 1;
        }
        else if (stonesCount >= 4 && stonesCount <= 6)
        {
            addScore = 3;
        }
        else if (stonesCount >= 7 && stonesCount <= 8)
        {
            addScore = 5;
        }
        else if (stonesCount == 9)
        {
            addScore = 10;
        }
        else if (stonesCount == 10)
        {
            addScore = 30;
        }

        scoreValue += addScore;
        UpdateScore();
    }

    void UpdateScore()
    {
        num.text = scoreValue.ToString();
    }

    public float GetTime()
    {
        return timer;
    }

    public bool IsGameStarted()
    {
        return gameStarted;
    }
}
