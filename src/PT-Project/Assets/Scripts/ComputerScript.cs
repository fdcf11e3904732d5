/*
 * A colour-coded terminal that opens a door for a matching scientist. OnTriggerStay2D records a
 * scientist's non-trigger collider that is not tagged UnPossessed, but only while this computer's
 * Animator still has Enabled set. Update then shows the key prompt and lights it only when the
 * colours match. On E it plays a sound, opens doorToOpen through its DoorScript and switches
 * itself off. Leaving the trigger hides the prompt.
 */
using UnityEngine;

public class ComputerScript : MonoBehaviour
{

    /// <summary>
    /// The order must match ScientistScript.ScientistColor, because the two enums are compared by
    /// integer value.
    /// </summary>
    public enum ComputerColor
    {
        orange,
        green,
        blue
    }

    public ComputerColor computerColor;

    [SerializeField]
    private GameObject doorToOpen;

    [SerializeField]
    private GameObject keyPrompt;

    private Animator anim;

    private ScientistScript colScript;

    private bool colliding;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
       

        if (colliding)
        {
            keyPrompt.SetActive(true);
            // Both enums map orange 0, green 1 and blue 2, so for example a green scientist (1)
            // works only a green computer (1).
            if ((int)colScript.scientistColor == (int)computerColor)
            {
                keyPrompt.GetComponent<Animator>().SetBool("Enabled", true);
                if (Input.GetKeyDown(KeyCode.E))
                {
                    GetComponent<AudioSource>().Play();
                    doorToOpen.GetComponent<DoorScript>().OpenDoor();
                    // Clearing Enabled makes OnTriggerStay2D reject every later visit, so each
                    // computer opens its door once.
                    anim.SetBool("Enabled", false);
                    keyPrompt.SetActive(false);
                    colliding = false;
                }
            }
            else
            {
                keyPrompt.GetComponent<Animator>().SetBool("Enabled", false);
            }
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        ScientistScript script = collision.gameObject.GetComponent<ScientistScript>();

        if (collision.gameObject.CompareTag("UnPossessed")) return;

        // Skips the scientist's trigger colliders so only its body collider counts.
        if (collision.isTrigger) return;

        if (script == null) return;

        // A computer that has already been used ignores everyone.
        if (!anim.GetBool("Enabled")) return;

        colScript = script;
        colliding = true;
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Any collider leaving, not just the scientist, hides the prompt. If the scientist is
        // still inside, OnTriggerStay2D sets colliding again on the next physics step.
        keyPrompt.SetActive(false);
        colliding = false;
    }

}
