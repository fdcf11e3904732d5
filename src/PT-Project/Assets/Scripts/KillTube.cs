/*
 * Once SwitchTrigger tags this object UnPossessed, it is turned into an inert prop. Its prompt,
 * possession, control and physics components are removed, and FirstScientist's candidate list is
 * cleared.
 */
using UnityEngine;
using UnityStandardAssets._2D;

public class KillTube : MonoBehaviour
{

    public GameObject keyprompt;
    public GameObject FirstScientist;



    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        if (transform.tag == "UnPossessed")
        {
            // Retagging first stops this branch from running again and drops the object out of
            // every UnPossessed check in SwitchTrigger.
            transform.tag = "Untagged";
            Destroy(keyprompt);
            Destroy(GetComponent<SwitchTrigger>());
            Destroy(GetComponent<Collider2D>());
            Destroy(GetComponent<Platformer2DUserControl>());
            Destroy(GetComponent<PlatformerCharacter2D>());
            Destroy(GetComponent<Rigidbody2D>());

            // FirstScientist may still list this object; clearing the list and Selected stops it
            // from being chosen again.
            FirstScientist.GetComponent<SwitchTrigger>().HumansInRange.Clear();
            FirstScientist.GetComponent<SwitchTrigger>().Selected = null;

            // Removes this script last, since its work is done.
            Destroy(this);
        }

        
    }

    

}
