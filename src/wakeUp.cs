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
        if (other.gameObject.tag == "Player")
        {
            ui.SetActive(true);
        }
    }

    /// <summary>
    /// Any collider leaving destroys the prompt, the disappear object and the interference source;
    /// a later exit would touch destroyed objects.
    /// </summary>
    void OnTriggerExit()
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
