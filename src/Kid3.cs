/*
 * Adds stones to the linked Stone3 stack at random intervals between minSpeed and maxSpeed while
 * the round runs, and flashes the kid2 sprite for 0.2 seconds after each add.
 */
using UnityEngine;
using System.Collections;

public class Kid3 : MonoBehaviour
{
    public Stone3 stoneScript;
    private SpriteRenderer spriteRenderer;
    public Sprite kid1;
    public Sprite kid2;
    public GameManager gameManager;

    public float minSpeed = 0.2f;
    public float maxSpeed = 1.0f;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        // ChangeSprite switches back to this sprite.
        kid1 = spriteRenderer.sprite;
        StartCoroutine(StackStones());
    }

    IEnumerator StackStones()
    {
        while (true)
        {
            // When the stack holds 10, the outer loop just waits a frame until something empties
            // it.
            while (stoneScript.StoneCount3() < 10)
            {
                yield return new WaitForSeconds(Random.Range(minSpeed, maxSpeed));
                if (gameManager.IsGameStarted() && gameManager.GetTime() > 0)
                {
                    stoneScript.AddStone3();
                    StartCoroutine(ChangeSprite());
                }
            }
            yield return null;
        }
    }

    IEnumerator ChangeSprite()
    {
        spriteRenderer.sprite = kid2;
        yield return new WaitForSeconds(0.2f);
        spriteRenderer.sprite = kid1;
    }
}
