/*
 * Plays a full-screen intro movie with hidden controls, waits one second, then loads the MainMenu
 * scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScplashScreenController : MonoBehaviour
{
    IEnumerator Start()
    {
        Handheld.PlayFullScreenMovie("BralaRa.mp4", Color.black, FullScreenMovieControlMode.Hidden);
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene("MainMenu");
    }
}
