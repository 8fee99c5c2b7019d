/*
 * Loads StartScene by name, leaving the current round.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ToStart : MonoBehaviour
{
    public void ToStartScene()
    {
        SceneManager.LoadScene("StartScene");
    }
}
