using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Field initialisers read the screen size once, when the component is created; later resizes
    /// are not picked up.
    /// </summary>
    public int m_MaxWidth = Screen.width * 2;
    public int m_MaxHeight = Screen.height * 2;
    // Start is called before the first frame update
    void Start()
    {
        // The cursor stays hidden for the whole scene, including after a restart.
        Cursor.visible = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Restart()
    {
        // Reloading the scene resets every object and all of its state.
        SceneManager.LoadScene("Main");
    }
}
