/*
 * On touching an object tagged Ground, this body becomes Static and its box collider is disabled,
 * so it stays where it landed and stops colliding.
 */
using UnityEngine;

public class BodyGravity : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Ground")
        {
            gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
        }
    }
}
