/*
 * While the tagged Player is in the trigger and holds E, this loads the scene at build index 4
 * once; the played flag blocks repeat loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WinScreen : MonoBehaviour {

    private bool played;
    // Use this for initialization
    void Start () {
        played = false;
    }

    void OnTriggerStay(Collider other)
    {
        if (played == false)
        {
            if (other.gameObject.tag == "Player" && Input.GetKey(KeyCode.E))
            {
                played = true;
                SceneManager.LoadScene(4);
            }
        }
    }
}
