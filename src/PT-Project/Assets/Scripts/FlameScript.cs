using UnityEngine;

public class FlameScript : MonoBehaviour
{
    public Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    public void PossessionEnd()
    {
        anim.SetBool("IsPossessing", false);
    }

    /// <summary>
    /// On the first enable this runs before Start, so anim comes from the inspector field at that
    /// point.
    /// </summary>
    public void OnEnable()
    {
        anim.SetBool("IsPossessing", true);
    }
}
