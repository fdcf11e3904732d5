/*
 * Menu actions. LoadScene fades the screen to black through fadeCurve over about one second, then
 * loads the scene. ResetData sets levelReached back to 1 before fading to scene 0. LeaveGame quits
 * the application.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    public Image img;
    public AnimationCurve fadeCurve;

    public void LoadScene(int scene)
    {
        StartCoroutine(FadeOut(scene));
    }

    IEnumerator FadeOut(int scene)
    {
        float t = 0;

        while (t < 1f)
        {
            t += Time.deltaTime;
            float a = fadeCurve.Evaluate(t);
            img.color = new Color(0, 0, 0, a);
            yield return 0;
        }

        SceneManager.LoadScene(scene);
    }

    public void ResetData()
    {
        // SceneFader reads this value to lock level buttons, so after a reset only the first
        // button stays usable.
        PlayerPrefs.SetInt("levelReached", 1);
        StartCoroutine(FadeOut(0));
    }

    public void LeaveGame()
    {
        Application.Quit();
    }

}
