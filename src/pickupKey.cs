/*
 * Holding E inside the trigger, with any collider, picks up the key once. The pickup enables the
 * door's box collider, shows a prompt, plays a sound and destroys the key object. Leaving the
 * trigger hides the prompt.
 */
using UnityEngine;

public class pickupKey : MonoBehaviour
{
    public GameObject ui;
    public GameObject key;
    public Component doorcolliderhere;

    public AudioSource item_pickup_sound;

    private bool pickedUp;
    // Use this for initialization
    void Start()
    {
        // Kept disabled here so the door collider stays off until the pickup turns it on.
        doorcolliderhere.GetComponent<BoxCollider>().enabled = false;
        ui.SetActive(false);
        pickedUp = false;
    }

    void OnTriggerStay()
    {
        if (pickedUp == false)
        {
            if (Input.GetKey(KeyCode.E))
            {
                ui.SetActive(true);
                doorcolliderhere.GetComponent<BoxCollider>().enabled = true;
                item_pickup_sound.Play();
                Debug.Log("HAVE KEY");
                // Destroying the key object while pickedUp stays true keeps the pickup single-use.
                Destroy(key);
                pickedUp = true;
            }
        }
    }

    void OnTriggerExit()
    {
            ui.SetActive(false);    
    }
}
