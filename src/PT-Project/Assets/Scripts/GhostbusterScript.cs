/*
 * When Die is called by a bullet, or when R is pressed, this character is replaced by a
 * deathAnimation copy with its position, rotation and scale.
 */
using UnityEngine;

public class GhostbusterScript : MonoBehaviour
{

   
    public GameObject deathAnimation;


    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            Die();
        }
    }


    public void Die()
    {
        GameObject temp = Instantiate(deathAnimation, transform.position, transform.rotation);

        temp.transform.localScale = gameObject.transform.localScale;

        Destroy(gameObject);

    }
}
