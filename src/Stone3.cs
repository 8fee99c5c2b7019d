/*
 * Keeps one lane's stack of at most 10 stone objects. AddStone3 spawns each one higher than the
 * last, and BreakStones3 destroys them and zeroes the count. Update counts Space presses while the
 * stack is full and clears it on the fifth, without scoring. Adding and counting both need a
 * started round with time left.
 */
using UnityEngine;
using System.Collections.Generic;

public class Stone3 : MonoBehaviour
{
    public GameObject stonePrefab; // 石のプレハブ
    private Vector3 basePosition = new Vector3(-1f, -1.3f, 0f); // 石を積む基準となる位置
    public int stones; // 石の数
    private List<GameObject> spawnedStones = new List<GameObject>(); // 生成した石のリスト
    public GameManager gameManager;
    public int spacect; // カウント用変数

    // 石を追加する関数
    public void AddStone3()
    {
        if (gameManager.IsGameStarted() && stones < 10 && gameManager.GetTime() > 0) // スタート後の時間内であるか確認
        {
            // Stone n sits at base y + n*0.3, so stone 0 is at -1.3 and the tenth at 1.4.
            Vector3 newPosition = new Vector3(basePosition.x, basePosition.y + stones * 0.3f, basePosition.z);
            GameObject newStone = Instantiate(stonePrefab, newPosition, Quaternion.identity);
            spawnedStones.Add(newStone); // 生成したオブジェクトをリストに追加
            stones++;
        }
    }

    // 石の数を返す関数
    public int StoneCount3()
    {
        return stones;
    }

    // 石を壊す関数
    public void BreakStones3()
    {
        foreach (GameObject stone in spawnedStones)
        {
            Destroy(stone);
        }
        spawnedStones.Clear();
        stones = 0;
    }

    void Update()
    {
        if (stones >= 10 && gameManager.IsGameStarted() && gameManager.GetTime() > 0)
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                spacect++; // カウントを増やす
                if (spacect >= 5)
                {
                    BreakStones3();
                    stones = 0;
                    spacect = 0; // カウントをリセット
                }
            }
        }
        else
        {
            // Presses count only while the stack is full and the round runs; otherwise the counter
            // returns to 0.
            spacect = 0; // 条件を満たさない場合はカウントをリセット
        }
    }
}
