/*
 * Opens a barrier in one of two ways when OpenDoor is called. A door plays its IsOpening
 * animation. A beam hides its beam object and disables the blocking collider at once. Both play
 * the attached AudioSource. StayOpen latches the Open state and disables the box collider, so a
 * door only stops blocking once StayOpen runs.
 */
using UnityEngine;

public class DoorScript : MonoBehaviour
{
    Animator anim;

    public enum DoorType
    {
        door,
        beam
    }

    public DoorType doorType;

    public GameObject beam;

    BoxCollider2D col;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        col = GetComponent<BoxCollider2D>();
    }

    public void OpenDoor()
    {
        if(doorType == DoorType.door)
        {
            anim.SetBool("IsOpening", true);
        }
        else
        {
            beam.SetActive(false);
            col.enabled = false;
        }
        
        GetComponent<AudioSource>().Play();
    }

    public void StayOpen()
    {
        anim.SetBool("Open", true);
        anim.SetBool("IsOpening", false);
        GetComponent<BoxCollider2D>().enabled = false;
    }
}
