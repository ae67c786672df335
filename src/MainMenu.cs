/*
 * Menu button handlers that load the PlayerSelect scene or quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public void Play()
    {
        SceneManager.LoadScene("PlayerSelect");
    }

    public void Quit()
    {
        Application.Quit();
    }
}
