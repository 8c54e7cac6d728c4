using UnityEngine;

public class pickupcrowbar : MonoBehaviour
{
    public GameObject ui;
    public GameObject key;
    public GameObject SUPERSPOOK;
    public Component doorcolliderhere;
    public Component terror;
    public GameObject animZombie;
    public GameObject zombie;
    public GameObject roomlight;

    public Animator anim;

    public AudioSource item_pickup_sound;

    private bool pickedUp;

    // Use this for initialization
    void Start()
    {
        // The Animator is taken from animZombie, replacing any Animator set in the inspector.
        anim = animZombie.GetComponent<Animator>();
        terror.GetComponent<AudioSource>().enabled = true;
        SUPERSPOOK.SetActive(false);
        // The door stays blocked until the crowbar is taken.
        doorcolliderhere.GetComponent<BoxCollider>().enabled = false;
        ui.SetActive(false);
        pickedUp = false;
    }

    void OnTriggerStay(Collider other)
    {
        // pickedUp keeps the pickup from happening more than once.
        if (pickedUp == false)
        {
            if (other.gameObject.tag == "Player" && Input.GetKey(KeyCode.E))
            {
                anim.SetBool("agony", true);
                // Moves the zombie 1.1 up and 2.2 forward in its own local space.
                zombie.transform.Translate(0, 1.1f, 2.2f);
                ui.SetActive(true);
                doorcolliderhere.GetComponent<BoxCollider>().enabled = true;
                SUPERSPOOK.SetActive(true);
                // Disabling this AudioSource stops its sound while the scare object is shown.
                terror.GetComponent<AudioSource>().enabled = false;
                item_pickup_sound.Play();
                roomlight.SetActive(false);
                Debug.Log("HAVE KEY");
                pickedUp = true;
            }
        }

    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            ui.SetActive(false);
            // Once the item is picked up, lifts it 100 units up rather than destroying it, and
            // repeats on every exit by the player.
            if (pickedUp == true)
            {
                key.transform.Translate(0, 100, 0);
            }
        }
    }
}
