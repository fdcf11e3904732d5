/*
 * A colour-coded scientist that dies when R is pressed or when it is hit. Die spawns
 * deathAnimation with this object's pose and scale, keeps its Dying Flame child only if this
 * scientist carries the Possessed tag, then destroys itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScientistScript : MonoBehaviour
{
    public enum ScientistColor
    {
        orange,
        green,
        blue
    }

    /// <summary>
    /// ComputerScript compares this by integer value against its own colour enum.
    /// </summary>
    public ScientistColor scientistColor;

    public GameObject deathAnimation;

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.R))
        {
            Die();
        }
    }


    public void Die()
    {
        GameObject temp = Instantiate(deathAnimation, transform.position, transform.rotation);

        temp.transform.localScale = gameObject.transform.localScale;

        // The death prefab needs a direct child named Dying Flame; Transform.Find returns null
        // without one.
        GameObject flame = temp.transform.Find("Dying Flame").gameObject;

        if(gameObject.tag != "Possessed")
        {
            Destroy(flame);
        }

        Destroy(gameObject);

    }
}
