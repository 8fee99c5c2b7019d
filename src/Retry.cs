/*
 * Reloads GameScene by name, restarting the round from its initial state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Retry : MonoBehaviour
{
    public void RetryGame()
    {
        SceneManager.LoadScene("GameScene");
    }
}
