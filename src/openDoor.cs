using UnityEngine;

public class openDoor : MonoBehaviour {

    public GameObject ui;
    public Animator anim;
    public AudioSource door;

	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator>();
        ui.SetActive(false);
    }

    void OnTriggerStay(Collider other)
    {
        // The prompt stays on while the player is inside and is cleared on exit.
        if (other.gameObject.tag == "Player")
        {
            ui.SetActive(true);
        }

        // The door sound plays as the door opens, not again while it stays open.
        if (other.gameObject.tag == "Player" && Input.GetKey(KeyCode.E) && !anim.GetBool("open"))
        {
            anim.SetBool("open", true);
            door.Play();
        }

         // Enemies open the door without a key press so they can follow the player.
         if (other.gameObject.tag == "Enemy" && !anim.GetBool("open"))
         {
            anim.SetBool("open", true);
            door.Play();
         }
    }

    /// <summary>
    /// Any collider leaving closes the door and hides the prompt, whatever its tag.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        ui.SetActive(false);
        anim.SetBool("open", false);
        door.Play();
    }
}
