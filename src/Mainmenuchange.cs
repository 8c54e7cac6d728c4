/*
 * Every frame that Space is held down, this loads the scene at build index 1 and logs the key
 * press.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class Mainmenuchange : MonoBehaviour {

    private void Update()
    {
        if (Input.GetKey(KeyCode.Space))
        {
            // move level
            SceneManager.LoadScene(1);
            Debug.Log("Space pressed");
        }
    }
}
