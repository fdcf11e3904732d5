/*
 * Keeps a prompt facing the same way as its parent, and shows it through the Animator's Enabled
 * flag only while triggerScript reports that its owner can be jumped to.
 */
using UnityEngine;

public class EnterScript : MonoBehaviour
{
    public SwitchTrigger triggerScript;

    private Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Copying the parent's x sign into the local scale cancels the mirror in world space (-1
        // times -1 gives 1), so the prompt is not shown flipped. Parent scales other than exactly
        // 1 or -1 change nothing.
        if(transform.parent.transform.localScale.x == -1)
        {
            transform.localScale = new Vector3(-1,1,1);
        }

        if (transform.parent.transform.localScale.x == 1)
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
        
        // With no SwitchTrigger linked, the prompt only follows the parent's orientation.
        if(triggerScript == null)
        {
            return;
        }

        

        if (triggerScript.canBeJumpedTo)
        {
            anim.SetBool("Enabled",true);
            
        }
        else
        {
            anim.SetBool("Enabled", false);
        }

    }
}
