/*
 * Moves the player between five lanes with W and S, and on Space clears the stack in the current
 * lane. A stack below 10 stones is cleared at once and scored by its size through
 * GameManager.AddScore, with a 0.2-second sprite flash. A full stack needs five Space presses
 * before it is cleared for a fixed bonus. Those presses are counted in the lane's spacect field,
 * which the lane's own Update also writes.
 */
using UnityEngine;
using System.Collections;

public class Oni : MonoBehaviour
{
    public Stone1 Stone1;
    public Stone2 Stone2;
    public Stone3 Stone3;
    public Stone4 Stone4;
    public Stone5 Stone5;
    public GameManager gameManager;

    private SpriteRenderer spriteRenderer;
    public Sprite oni;
    public Sprite onib;

    /// <summary>
    /// Index i is lane i: index 0 pairs with Stone1 and index 4 with Stone5, and each point is 3
    /// units right of and 1.5 above the one before.
    /// </summary>
    private Vector3[] positions = new Vector3[]
    {
        new Vector3(-6.0f, -3.5f, 0f),  // 1番目の位置
        new Vector3(-3.0f, -2.0f, 0f),    // 2番目の位置
        new Vector3(0.0f, -0.5f, 0f),    // 3番目の位置 (初期位置)
        new Vector3(3.0f, 1.0f, 0f),    // 4番目の位置
        new Vector3(6.0f, 2.5f, 0f)     // 5番目の位置
    };

    /// <summary>
    /// Starts on index 2, the Stone3 lane.
    /// </summary>
    private int nowPosition = 2; // 移動初め(0～4)

    void Start()
    {
        // 初期位置を設定
        transform.position = positions[nowPosition];
        spriteRenderer = GetComponent<SpriteRenderer>();
        // Saved so changeSprite can switch back after showing onib.
        oni = spriteRenderer.sprite;
    }

    void Update()
    {
        // W
        if (Input.GetKeyDown(KeyCode.W))
        {
            // Only one of W, S and Space is handled per frame, and W wins if several go down
            // together, since the branches form an else-if chain.
            MoveUp();
        }
        // S
        else if (Input.GetKeyDown(KeyCode.S))
        {
            MoveDown();
        }
        // Space
        else if (Input.GetKeyDown(KeyCode.Space) && gameManager.GetTime() > 0)
        {
            // Each branch below applies the same rules to the lane matching nowPosition. Clearing
            // a lane with 0 stones still calls AddScore(0), which adds nothing, and still plays
            // the flash.
            if (nowPosition == 0)
            {
                if (Stone1.stones < 10)
                {
                    // The count is read before BreakStones1 zeroes it; for example, 7 stones score
                    // 5 points.
                    int stonesInArea = Stone1.StoneCount1();
                    gameManager.AddScore(stonesInArea);
                    Stone1.BreakStones1();
                    StartCoroutine(changeSprite());
                }
                else
                {
                    // Full stack: presses add up in the lane's counter, which Stone1's own Update
                    // also increments and resets while the stack is full.
                    Stone1.spacect++; // カウントを増やす
                    if (Stone1.spacect >= 5)
                    {
                        // AddScore(10) falls in the 10-stone tier, so this clear is worth 30
                        // points, and no flash plays.
                        gameManager.AddScore(10);
                        Stone1.BreakStones1();
                        Stone1.stones = 0;
                        Stone1.spacect = 0;
                    }
                }
            }
            else if (nowPosition == 1)
            {
                if (Stone2.stones < 10)
                {
                    int stonesInArea = Stone2.StoneCount2();
                    gameManager.AddScore(stonesInArea);
                    Stone2.BreakStones2();
                    StartCoroutine(changeSprite());
                }
                else
                {
                    Stone2.spacect++; // カウントを増やす
                    if (Stone2.spacect >= 5)
                    {
                        gameManager.AddScore(10);
                        Stone2.BreakStones2();
                        Stone2.stones = 0;
                        Stone2.spacect = 0;
                    }
                }
            }
            else if (nowPosition == 2)
            {
                if (Stone3.stones < 10)
                {
                    int stonesInArea = Stone3.StoneCount3();
                    gameManager.AddScore(stonesInArea);
                    Stone3.BreakStones3();
                    StartCoroutine(changeSprite());
                }
                else
                {
                    Stone3.spacect++; // カウントを増やす
                    if (Stone3.spacect >= 5)
                    {
                        gameManager.AddScore(10);
                        Stone3.BreakStones3();
                        Stone3.stones = 0;
                        Stone3.spacect = 0;
                    }
                }
            }
            else if (nowPosition == 3)
            {
                if (Stone4.stones < 10)
                {
                    int stonesInArea = Stone4.StoneCount4();
                    gameManager.AddScore(stonesInArea);
                    Stone4.BreakStones4();
                    StartCoroutine(changeSprite());
                }
                else
                {
                    Stone4.spacect++; // カウントを増やす
                    if (Stone4.spacect >= 5)
                    {
                        gameManager.AddScore(10);
                        Stone4.BreakStones4();
                        Stone4.stones = 0;
                        Stone4.spacect = 0;
                    }
                }
            }
            else if (nowPosition == 4)
            {
                if (Stone5.stones < 10)
                {
                    int stonesInArea = Stone5.StoneCount5();
                    gameManager.AddScore(stonesInArea);
                    Stone5.BreakStones5();
                    StartCoroutine(changeSprite());
                }
                else
                {
                    Stone5.spacect++; // カウントを増やす
                    if (Stone5.spacect >= 5)
                    {
                        gameManager.AddScore(10);
                        Stone5.BreakStones5();
                        Stone5.stones = 0;
                        Stone5.spacect = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Moves toward the Stone5 lane; at index 4 the key is ignored.
    /// </summary>
    void MoveUp()
    {
        // 現在位置が配列のサイズ内であれば上に移動
        if (nowPosition < positions.Length - 1)
        {
            nowPosition++; // 移動先の位置を更新
            // 瞬間移動
            transform.position = positions[nowPosition];
        }
    }

    /// <summary>
    /// Moves toward the Stone1 lane; at index 0 the key is ignored.
    /// </summary>
    void MoveDown()
    {
        // 現在位置が配列のサイズ内であれば下に移動
        if (nowPosition > 0)
        {
            nowPosition--; // 移動先の位置を更新
            // 瞬間移動
            transform.position = positions[nowPosition];
        }
    }

    /// <summary>
    /// Each call restores oni after its own 0.2-second wait.
    /// </summary>
    IEnumerator changeSprite()
    {
        spriteRenderer.sprite = onib;
        yield return new WaitForSeconds(0.2f);
        spriteRenderer.sprite = oni;
    }
}
