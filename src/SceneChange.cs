/*
 * Shows a prompt while the tagged Player stays in the trigger and plays the openDoor animation
 * state while E is held. Any collider leaving hides the prompt.
 */
using UnityEngine;

public class SceneChange : MonoBehaviour {

    public GameObject ui;
    public Animator anim;

    // Use this for initialization
    void Start () {
        ui.SetActive(false);
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            ui.SetActive(true);
        }

        if (other.gameObject.tag == "Player" && Input.GetKey(KeyCode.E))
        {
           anim.Play("openDoor"); 
        }
    }

    void OnTriggerExit()
    {
        ui.SetActive(false); 
    }
}
