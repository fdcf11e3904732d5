/*
 * Moves the player's control between characters, each of which carries one of these. The character
 * tagged Possessed collects UnPossessed characters touching its trigger into HumansInRange and
 * keeps them sorted by distance. It marks each one canBeJumpedTo according to whether a line to it
 * first hits a Barrier. Tab cycles Selected through the list and moves the EnterKey prompt with
 * it. KeypadEnter hands input, flame, tag and physics to Selected and retags this character
 * UnPossessed. EnterScript and CameraFollow react to those flags and tags.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets._2D;
using System.Linq;
using System;

public class SwitchTrigger : MonoBehaviour
{
    
    public bool IsPossessed = false;
    public bool IsBarred = false;
    /// <summary>
    /// Set by the possessed character looking at this one: false when the first thing on the line
    /// between them is tagged Barrier.
    /// </summary>
    public bool canBeJumpedTo;
    /// <summary>
    /// The current jump target; its EnterKey is the prompt on show.
    /// </summary>
    public GameObject Selected;
    public GameObject Flame;
    public GameObject EnterKey;
    /// <summary>
    /// This character's own colliders, switched off when control leaves it.
    /// </summary>
    public Collider2D[] CollidersToChange;


    /// <summary>
    /// Only filled while this object is tagged Possessed.
    /// </summary>
    public List<GameObject> HumansInRange = new List<GameObject>();
    
    /// <summary>
    /// The last linecast result, shared by Update, OnTriggerStay2D and OnTriggerExit2D, so the exit
    /// handler reads whichever cast ran last.
    /// </summary>
    RaycastHit2D hit;

    /// <summary>
    /// The Animator of EnterKey; other characters' triggers read its Enabled flag.
    /// </summary>
    public Animator animator;

    void Start()
    {
        // EnterKey must be assigned before Start runs.
        animator = EnterKey.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if(gameObject.tag == "UnPossessed")
        {
            // A character that has lost possession forgets its target.
            Selected = null;
        }

        if (gameObject.tag == "Possessed")
        {
            // Sorting every frame puts the nearest candidate at index 0; Selected keeps its
            // object, so its index can shift.
            HumansInRange.Sort(delegate (GameObject a, GameObject b)
            {
                return Vector3.Distance(transform.position, a.transform.position).CompareTo(Vector3.Distance(transform.position, b.transform.position));
            });
        }

        if (Input.GetKeyDown(KeyCode.Tab) && HumansInRange.Count >= 2 && gameObject.tag == "Possessed")
        {
            // With 3 candidates and Selected at index 2, j becomes 3 and wraps to 0, the nearest.
            int j = HumansInRange.IndexOf(Selected);

            j = j + 1;
            
            if (j >= HumansInRange.Count)
            {
                j = 0;
            }

            // The old target's prompt is hidden before the new one's is shown.
            HumansInRange[HumansInRange.IndexOf(Selected)].GetComponent<SwitchTrigger>().EnterKey.SetActive(false);
            
            HumansInRange[j].gameObject.GetComponent<SwitchTrigger>().EnterKey.SetActive(true);

            Selected = HumansInRange[j];
        }

        // A target behind a barrier stays selectable, but this check ends the jump with nothing
        // changed.
        if (Input.GetKeyDown(KeyCode.KeypadEnter) && HumansInRange.Count >= 1 && gameObject.tag == "Possessed"  && Selected != null)
        {


            if(Selected.gameObject.GetComponent<SwitchTrigger>().canBeJumpedTo == false)
            {
                return;
            }

            // The target's colliders are captured now; any that are disabled, such as those it
            // switched off when it was last left, are re-enabled below.
            Collider2D[] temp = Selected.GetComponents<Collider2D>();

            // Input moves over: this character stops responding and the target starts.
            GetComponent<Platformer2DUserControl>().enabled = false;

            Flame.SetActive(false);

            Selected.GetComponent<Platformer2DUserControl>().enabled = true;

            Selected.GetComponent<SwitchTrigger>().EnterKey.SetActive(false);

            Selected.GetComponent<SwitchTrigger>().Flame.SetActive(true);

            // From here the target is the possessed one, and its own SwitchTrigger starts
            // collecting candidates.
            Selected.tag = "Possessed";

           

            // The list is cleared because this object stops maintaining it once it is UnPossessed.
            HumansInRange.Clear();

            GetComponent<Animator>().SetFloat("Speed", 0);
            // The body left behind becomes kinematic and stops, so it stays where it was
            // abandoned.
            GetComponent<Rigidbody2D>().isKinematic = true;
            GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
            
            foreach(Collider2D col in CollidersToChange)
            {
                col.enabled = false;
            }

            Selected.GetComponent<Rigidbody2D>().isKinematic = false;

            foreach(Collider2D col in temp)
            {
                if(col.enabled == false)
                {
                    col.enabled = true;
                }
            }


            // The tag changes last. The rest of this Update still runs, but its loop goes over the
            // now-empty list.
            tag = "UnPossessed";
        }

        // Rechecks line of sight to each candidate every frame: a first hit tagged Barrier blocks
        // the jump, and any other hit or no hit allows it.
        foreach(GameObject H in HumansInRange)
        {
            hit = Physics2D.Linecast(transform.position, H.transform.position);
            Debug.DrawLine(transform.position, H.transform.position);
            
            if(hit.collider != null)
            {
                if(hit.collider.tag == "Barrier")
                {
                    H.GetComponent<SwitchTrigger>().canBeJumpedTo = false;
                    continue;
                }else
                {
                    H.GetComponent<SwitchTrigger>().canBeJumpedTo = true;
                    continue;
                }
            }
            else
            {
                H.GetComponent<SwitchTrigger>().canBeJumpedTo = true;
            }

            
        }

       

    }

    void OnTriggerStay2D(Collider2D col)
    {
        

        // An unpossessed character next to another unpossessed one hides its own prompt unless its
        // prompt Animator has Enabled set.
        if (col.gameObject.tag == "UnPossessed" && gameObject.tag == "UnPossessed")
        {

            if (!animator.GetBool("Enabled"))
            {
                EnterKey.SetActive(false);
            }
        }

        
        
        // The first candidate is selected at once and shown its prompt without a barrier check;
        // the loop in Update sets its canBeJumpedTo afterwards.
        if (col.gameObject.tag == "UnPossessed" && gameObject.tag == "Possessed" && HumansInRange.Count == 0 && !HumansInRange.Contains(col.gameObject))
        {
            print("InPossessionZone");
            Selected = col.gameObject;
            HumansInRange.Add(col.gameObject);
            Selected.GetComponent<SwitchTrigger>().EnterKey.SetActive(true);
        }

        // The Contains guard stops the candidate added just above from being added a second time
        // in the same call.
        if (col.gameObject.tag == "UnPossessed" && gameObject.tag == "Possessed" && HumansInRange.Count >= 1 && !HumansInRange.Contains(col.gameObject))
        {
            hit = Physics2D.Linecast(transform.position, col.transform.position);
            
            if(hit.collider != null)
            {
                if(hit.collider.tag == "Barrier")
                {
                    // A barred candidate is still listed, so Tab can reach it, but the jump
                    // refuses it.
                    col.GetComponent<SwitchTrigger>().canBeJumpedTo = false;
                    HumansInRange.Add(col.gameObject);
                    return;
                }
            }

            print("InPossessionZone");
            col.GetComponent<SwitchTrigger>().canBeJumpedTo = true;
            HumansInRange.Add(col.gameObject);
        }

        // Picks a listed candidate again after Selected has been cleared, for example by another
        // candidate leaving.
        if (Selected == null && col.gameObject.tag == "UnPossessed" && gameObject.tag == "Possessed" && HumansInRange.Count >= 1 && HumansInRange.Contains(col.gameObject))
        {
            Selected = col.gameObject;
            Selected.GetComponent<SwitchTrigger>().EnterKey.SetActive(true);
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "UnPossessed" && gameObject.tag == "Possessed" && HumansInRange.Contains(col.gameObject))
        {
            print("OutPossessionZone");
            // Any candidate leaving clears the whole selection, even if others remain;
            // OnTriggerStay2D selects again on a later physics step.
            HumansInRange.Remove(col.gameObject);
            Selected.GetComponent<SwitchTrigger>().EnterKey.SetActive(false);
            if(Selected != null)
            {
                Selected = null;
            }

        }

        // Reads the last linecast, whichever candidate it was cast at. If that cast ended on a
        // Barrier, the leaving character's prompt and its Enabled flag are turned off.
        if (col.gameObject.tag == "UnPossessed" && gameObject.tag == "Possessed"  && hit.collider != null)
        {
            if(hit.collider.tag == "Barrier")
            {
                col.GetComponent<SwitchTrigger>().EnterKey.SetActive(false);
                col.GetComponent<SwitchTrigger>().animator.SetBool("Enabled", false);
                if(IsBarred)
                {
                    IsBarred = false;
                }
                return;
            }
        }

    }


}
