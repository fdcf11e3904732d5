using UnityEngine;

public class PressAnyKey : MonoBehaviour
{
    public SceneFader sceneFader;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Any key press starts the fade to the level select menu.
        if(Input.anyKeyDown)
        {
            sceneFader.FadeToLevelSelect();
        }
    }
}
