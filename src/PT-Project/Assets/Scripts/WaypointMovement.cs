/*
 * Patrols the object along x between two waypoint bounds, pausing at each. While isWalking is
 * true, Update translates it; crossing a bound runs waitOnWaypoint, which stops the walk
 * animation, reverses direction, then mirrors the sprite and resumes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaypointMovement : MonoBehaviour
{
    public Animator anim;
    public Transform[] waypoints;
    /// <summary>
    /// True moves toward +x; waypoints[0] acts as the right bound and waypoints[1] as the left.
    /// </summary>
    private bool dirRight = true;
    public float speed = 2.0f;
    public float timeOnWaypoint = 2.0f;
    private bool isWalking = true;

    void Start()
    {
        anim = this.GetComponent<Animator>();
        anim.SetBool("Moving", isWalking);
    }

    // Update is called once per frame
    void Update()
    {
        if(waypoints[0] == null)
        {
            return;
        }

        if(isWalking)
        {
            // The coroutine runs up to its yield at once, so this frame's translate already uses
            // the reversed direction.
            if(this.transform.position.x >= waypoints[0].position.x)
            {
                //Direção para esquerda
                StartCoroutine(waitOnWaypoint());
            }
            else if(this.transform.position.x <= waypoints[1].position.x)
            {
                //Direção para direita
                StartCoroutine(waitOnWaypoint());   
            }

            if(dirRight)
            {
                this.transform.Translate(Vector2.right * speed * Time.deltaTime);
            }
            else
            {
                this.transform.Translate(-Vector2.right * speed * Time.deltaTime);
            }
        }
    }

    IEnumerator waitOnWaypoint()
    {
        // Clearing this first keeps Update from starting more coroutines during the wait.
        isWalking = false;
        anim.SetBool("Moving", isWalking);
        dirRight = !dirRight;
        yield return new WaitForSeconds(timeOnWaypoint);
        // Negating x scale mirrors the sprite, e.g. (1,1,1) becomes (-1,1,1).
        Vector3 newScale = new Vector3(-this.transform.localScale.x,this.transform.localScale.y,this.transform.localScale.z);
        this.transform.localScale = newScale;
        isWalking = true;
        anim.SetBool("Moving", isWalking);
    }
}
