/*
 * Drives the alpha of a full-screen black Image through fadeCurve. Start activates the image and
 * fades in as t runs from 1 down to 0. FadeOut runs t from 0 up to 1 and then loads the given
 * scene. Pressing Escape at any time starts a fade out to scene 0. EndLevelScript starts FadeOut
 * with its own sceneToLoad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FadeToBlack : MonoBehaviour
{
    public Image img;
    public AnimationCurve fadeCurve;

    // Start is called before the first frame update
    void Start()
    {
        img.gameObject.SetActive(true);
        StartCoroutine(FadeIn());
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) StartCoroutine(FadeOut(0));
    }

    public IEnumerator FadeIn()
    {
        float t = 1f;

        // t drops by each frame's time, so the fade takes about one second, and fadeCurve turns t
        // into the alpha.
        while (t > 0)
        {
            t -= Time.deltaTime;
            float a = fadeCurve.Evaluate(t);
            img.color = new Color(0, 0, 0, a);
            // Yielding 0 resumes the loop on the next frame.
            yield return 0;
        }

    }

    public IEnumerator FadeOut(int scene)
    {
        float t = 0;

        while (t < 1f)
        {
            t += Time.deltaTime;
            float a = fadeCurve.Evaluate(t);
            img.color = new Color(0, 0, 0, a);
            yield return 0;
        }

        // The load waits until the loop ends, so the image has reached the curve's value at t of 1
        // or more first.
        SceneManager.LoadScene(scene);
    }
}
