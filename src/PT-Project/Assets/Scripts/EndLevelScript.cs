/*
 * Ends a level once a possessed, non-trigger body stands in the trigger. The first such contact
 * plays a sound and sets the Animator's Open flag. EndLevel records progress and fades out to
 * sceneToLoad.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class EndLevelScript : MonoBehaviour
{
    [SerializeField]
    private int sceneToLoad;

    private Animator anim;

    public FadeToBlack fadeToBlack; 

    bool doOnce = true;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.isTrigger)
            return;
        if (!other.gameObject.CompareTag("Possessed"))
            return;

        // doOnce keeps the sound and animation from restarting on every physics step while the
        // body stays inside.
        if (doOnce)
        {
            doOnce = false;
            GetComponent<AudioSource>().Play();
            anim.SetBool("Open", true);
        }
    }

    public void EndLevel()
    {
        // levelReached only grows. Finishing build index 3 with 2 stored saves max(2, 4) = 4, and
        // replaying an earlier level keeps the higher value.
        PlayerPrefs.SetInt("levelReached", Mathf.Max(PlayerPrefs.GetInt("levelReached", 1), SceneManager.GetActiveScene().buildIndex + 1));

        StartCoroutine(fadeToBlack.FadeOut(sceneToLoad));
    }

}
