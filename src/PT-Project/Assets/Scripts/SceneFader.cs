/*
 * Sets up the title menu. Start locks every level button past the stored levelReached, activates
 * the fade image and fades in. FadeToLevelSelect fades to black, then starts a fade-in and swaps
 * the main menu for the level-select menu, so the swap happens while the screen is still dark.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SceneFader : MonoBehaviour
{
    public Image img;
    public AnimationCurve fadeCurve;
    public GameObject mainMenu;
    public GameObject levelSelectMenu;
    public Button[] levelButtons;
    // Start is called before the first frame update
    void Start()
    {
        // Defaults to 1 when nothing is stored, which leaves only the first button usable.
        int levelReached = PlayerPrefs.GetInt("levelReached", 1);

        for (int i = 0; i < levelButtons.Length; i++)
        {
            // Button i stands for level i+1. With levelReached 2, buttons 0 and 1 stay usable and
            // index 2 onward are disabled.
            if(i + 1 > levelReached)
            {
                levelButtons[i].interactable = false;
            }
        }

        img.gameObject.SetActive(true);

        StartCoroutine(FadeInAnimation());
    }

    public void FadeToLevelSelect()
    {
        StartCoroutine(FadeToLevelSelectAnimation());
    }

    IEnumerator FadeInAnimation()
    {
        float t = 1f;

        while(t > 0)
        {
            t -= Time.deltaTime;
            float a = fadeCurve.Evaluate(t);
            img.color = new Color(0,0,0,a);
            yield return 0;
        }

    }

    IEnumerator FadeToLevelSelectAnimation()
    {
        float t = 0;

        while (t < 1f)
        {
            t += Time.deltaTime;
            float a = fadeCurve.Evaluate(t);
            img.color = new Color(0, 0, 0, a);
            yield return 0;
        }

        // The fade-in has only taken its first step when the menus change below, so the image is
        // still near full alpha.
        StartCoroutine(FadeInAnimation());

        levelSelectMenu.SetActive(true);
        mainMenu.SetActive(false);
    }
}
