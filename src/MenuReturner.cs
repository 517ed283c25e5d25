/*
 * Pressing Escape in any later build scene returns to scene 0, and pressing it in scene 0 quits
 * the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuReturner : MonoBehaviour
{
	void Update ()
    {
		if (Input.GetKeyDown(KeyCode.Escape))
        {
            int activeSceneIndex = SceneManager.GetActiveScene().buildIndex;
            if (activeSceneIndex > 0) 
                SceneManager.LoadScene(0);
            else
                Application.Quit();
        }
	}
}
