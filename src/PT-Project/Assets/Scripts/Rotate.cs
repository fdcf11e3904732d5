/*
 * Pins this object to target's position and spins it around z at rotationSpeed degrees per second.
 * It destroys itself once the target is gone.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{

    public Transform target;

    public float rotationSpeed = 5f;

   

    // Update is called once per frame
    void Update()
    {
        // Unity's == null is also true for a target that has been destroyed.
        if(target == null)
        {
            Destroy(gameObject);
            return;
        }

        transform.position = target.position;

      

        transform.Rotate(Vector3.forward * rotationSpeed * Time.deltaTime);
    }
}
