/*
 * Keeps the camera on whichever object carries the Possessed tag. While the tracked transform
 * keeps that tag, the camera snaps to its x and y each frame, with CameraDistance as z. When the
 * tag moves elsewhere, Update stores the new holder in TempPossessed and glides toward it with
 * MoveTowards. ChangeTarget waits until the camera reaches that target, then adopts it and clears
 * TempPossessed, which lets snapping resume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
   
    /// <summary>
    /// Used as the camera's z coordinate, so with -10 the camera sits 10 units back along z from
    /// the followed object.
    /// </summary>
    public float CameraDistance = -10; 
    
    /// <summary>
    /// The most units per second the camera moves while gliding to a new target.
    /// </summary>
    public float TransitionSpeed = 12.0f;

    public Transform CurrentlyPossessed;

    Transform CameraTransform;

    float CurrentlyPossessed_x;

    float CurrentlyPossessed_y;

    Transform TempPossessed;

    void Start()
    {
        CameraTransform = transform;

        // Start needs an object tagged Possessed to exist in the scene.
        CurrentlyPossessed = GameObject.FindGameObjectWithTag("Possessed").transform;
    }

    // Update is called once per frame
    void Update()
    {
        
        // A destroyed target, or one whose tag has changed, starts or continues the glide, which
        // advances one MoveTowards step per frame.
        if(CurrentlyPossessed == null || CurrentlyPossessed.gameObject.tag != "Possessed")
        {
            

            TempPossessed = GameObject.FindGameObjectWithTag("Possessed").transform;

            CameraTransform.position = Vector3.MoveTowards(CameraTransform.position, TempPossessed.position + new Vector3(0, 0, CameraDistance), TransitionSpeed * Time.deltaTime);

            StartCoroutine(ChangeTarget());
        }


        CurrentlyPossessed_x = CurrentlyPossessed.position.x;
        CurrentlyPossessed_y = CurrentlyPossessed.position.y;

        // Snapping is held off while a transition target exists, so it does not fight the glide.
        if (TempPossessed == null)
        {

            CameraTransform.position = new Vector3(CurrentlyPossessed_x, CurrentlyPossessed_y, CameraDistance);

        }




    }

    IEnumerator ChangeTarget()
    {
        // Vector3 == compares approximately, and MoveTowards lands exactly on the target once the
        // remaining distance fits in one step, so this wait ends.
        yield return new WaitUntil(() => CameraTransform.position == TempPossessed.position + new Vector3(0, 0, CameraDistance));

        // Looks the tag up again instead of reusing TempPossessed, so the latest holder is
        // adopted.
        CurrentlyPossessed = GameObject.FindGameObjectWithTag("Possessed").transform;

        TempPossessed = null;
    }
}
