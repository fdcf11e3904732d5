/*
 * A soldier that can fire when possessed. Update tracks facing from localScale.x, kills the
 * soldier on R, and on E (when canFire is set and the tag is Possessed) plays the gun sound and
 * sets the Animator's Shoot flag. Shoot freezes input and motion and spawns one bullet at the
 * muzzle, pushed left or right by BulletSpeed. BackToIdle clears Shoot and gives control back.
 * canFire is only ever cleared in this class.
 */
using UnityEngine;
using UnityStandardAssets._2D;

public class SoldierShoot : MonoBehaviour
{
    public GameObject bullet;
    public GameObject TempBullet;
    public float BulletSpeed;
    public bool canFire = true;
    public Transform muzzle;
    Animator anim;
    public GameObject deathAnimation;

    public AudioSource gunSound;

    /// <summary>
    /// Two flags both start false, so Shoot spawns nothing until Update has seen a scale x of
    /// exactly 1 or -1. Any other value keeps the previous facing.
    /// </summary>
    bool IsFacingLeft;
    bool IsFacingRight;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (transform.localScale.x == -1)
        {
            IsFacingLeft = true;
            IsFacingRight = false;
        }

        if (transform.localScale.x == 1)
        {
            IsFacingLeft = false;
            IsFacingRight = true;
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            Die();
        }


        // Every soldier reads the keyboard, but the tag check lets only the possessed one fire.
        if (Input.GetKeyDown(KeyCode.E) && canFire && transform.tag == "Possessed")
        {
            gunSound.Play();
            canFire = false;
            anim.SetBool("Shoot", true);
        }
            
        
    }


    public void Shoot()
    {
        // Player input stays off until BackToIdle turns it back on.
        gameObject.GetComponent<Platformer2DUserControl>().enabled = false;

        // Zeroing the velocity stops the soldier from sliding while it fires.
        gameObject.GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);

        anim.SetFloat("Speed", 0);

        if(IsFacingLeft)
        {
            TempBullet = Instantiate(bullet, muzzle.position, muzzle.rotation);
            // Marks the bullet as left-facing; BulletScript mirrors the spark only for bullets at
            // scale x 1.
            TempBullet.transform.localScale = new Vector3(-1, 1, 1);
            // AddForce uses the default Force mode, so the bullet's resulting speed depends on
            // both BulletSpeed and its Rigidbody2D mass.
            TempBullet.GetComponent<Rigidbody2D>().AddForce(Vector2.left * BulletSpeed);
           
        }

        if(IsFacingRight)
        {
            TempBullet = Instantiate(bullet, muzzle.position, muzzle.rotation);
            TempBullet.GetComponent<Rigidbody2D>().AddForce(Vector2.right * BulletSpeed);
        }
       
    }

    public void BackToIdle()
    {
        anim.SetBool("Shoot", false);
        gameObject.GetComponent<Platformer2DUserControl>().enabled = true;

    }

    public void Die()
    {
        GameObject temp = Instantiate(deathAnimation, transform.position, transform.rotation);

        temp.transform.localScale = gameObject.transform.localScale;

        // Same as for scientists: the death prefab needs a Dying Flame child, and the flame is
        // kept only for the possessed soldier.
        GameObject flame = temp.transform.Find("Dying Flame").gameObject;

        if (gameObject.tag != "Possessed")
        {
            Destroy(flame);
        }

        Destroy(gameObject);

    }



}
