/*
 * Destroy removes this object's parent together with everything under it, including this object.
 */
using UnityEngine;

public class SparkScript : MonoBehaviour
{
    public void Destroy()
    {
        Destroy(gameObject.transform.parent.gameObject);
    }
}
