using UnityEngine;

public class lockDoor : MonoBehaviour {

    public Component doorcolliderhere;
    public GameObject ui;
    public AudioSource lockSound;

    // Use this for initialization
    void Start () {
        ui.SetActive(false);
    }

    /// <summary>
    /// The locked message and sound only appear while E is held inside the trigger, the sound as
    /// the message is shown; once the key has destroyed the message, neither appears.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (ui != null && !ui.activeSelf && other.gameObject.tag == "Player" && Input.GetKey(KeyCode.E))
        {
            ui.SetActive(true);
            lockSound.Play();
        }
    }

    void OnTriggerExit()
    {
        if (ui != null)
        {
            ui.SetActive(false);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Once the door collider is enabled, by picking up the key, the locked prompt is destroyed
        // on the next entry.
        if (doorcolliderhere.GetComponent<BoxCollider>().enabled)
        {
            Destroy(ui);
        }
    }
}
