/*
 * Handles a fired projectile's impact. A solid hit on a scientist, soldier or ghostbuster calls
 * that target's Die. A trigger overlap does the same only for scientists. After a solid hit on
 * anything not tagged Possessed, and after any scientist overlap, a spark is spawned at SparkPoint
 * and the bullet destroys itself.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour
{
    public GameObject Spark;
    public Transform SparkPoint;

    void Update()
    {
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
    
        if (collision.gameObject.GetComponent<ScientistScript>())
        {
            collision.gameObject.GetComponent<ScientistScript>().Die();
        }

        if (collision.gameObject.GetComponent<SoldierShoot>())
        {
            collision.gameObject.GetComponent<SoldierShoot>().Die();
        }

        if (collision.gameObject.GetComponent<GhostbusterScript>())
        {
            collision.gameObject.GetComponent<GhostbusterScript>().Die();
        }

        // Die has already been called on a Possessed target above; this check only decides whether
        // the spark appears and the bullet is removed.
        if (collision.transform.tag != "Possessed")
        {
            GameObject temp = Instantiate(Spark, SparkPoint.position, gameObject.transform.rotation);

            // A bullet at scale x 1, which is the rightward shot from SoldierShoot, mirrors its
            // spark: (1,1,1) - (2,0,0) gives (-1,1,1). A bullet at -1 leaves the spark at its
            // prefab scale.
            if (transform.localScale.x == 1)
            {
                temp.transform.localScale = gameObject.transform.localScale - new Vector3(2,0,0);
            }
            
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
{
    // Every trigger entered is logged, but only scientists cause a kill, a spark and removal.
    print(collision);
    if (collision.gameObject.GetComponent<ScientistScript>())
    {
        collision.gameObject.GetComponent<ScientistScript>().Die();

        GameObject temp = Instantiate(Spark, SparkPoint.position, gameObject.transform.rotation);

        if (transform.localScale.x == 1)
        {
            temp.transform.localScale = gameObject.transform.localScale - new Vector3(2, 0, 0);
        }

        Destroy(gameObject);
    }
}
}
