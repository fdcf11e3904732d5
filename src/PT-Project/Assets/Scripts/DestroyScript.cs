using UnityEngine;
using UnityEngine.SceneManagement;

public class DestroyScript : MonoBehaviour
{
    public void Destroy()
    {
        // Reloads the current scene by build index, which restarts the level.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
