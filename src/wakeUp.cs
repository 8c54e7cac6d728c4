using UnityEngine;

public class wakeUp : MonoBehaviour {

    public GameObject ui;
    public GameObject disappear;
    public GameObject destroyLight;
    public AudioSource laugh;
    public AudioSource interferance;
    // Use this for initialization
    void Start () {
        ui.SetActive(false);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" && ui != null)
        {
            ui.SetActive(true);
        }
    }

    /// <summary>
    /// The player leaving, the first time, destroys the prompt, the disappear object and the
    /// interference source; later exits and other colliders change nothing.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player" && ui != null)
        {
            Debug.Log("exit");
            ui.SetActive(false);
            Destroy(ui);
            Destroy(disappear);
            laugh.Play();
            destroyLight.SetActive(false);
            Destroy(interferance);
        }
    }
}
