/*
 * When any collider enters the trigger, this turns off seven light objects and starts two audio
 * sources. The first exit destroys this component, which ends further trigger handling.
 */
using UnityEngine;

public class PowerOff : MonoBehaviour {

    private bool activateMe;

    public AudioSource audioSource;
    public AudioSource music;

    public GameObject light1;
    public GameObject light2;
    public GameObject light3;
    public GameObject light4;
    public GameObject light5;
    public GameObject light6;
    public GameObject light7;

    void Start()
    {
        activateMe = false;
    }

    void OnTriggerEnter()
    {
        // activateMe is set just before it is tested, so the block runs on every entry that comes
        // before that exit.
        activateMe = true;

        if (activateMe)
        {
            light1.SetActive(false);
            light2.SetActive(false);
            light3.SetActive(false);
            light4.SetActive(false);
            light5.SetActive(false);
            light6.SetActive(false);
            light7.SetActive(false);

            audioSource.Play();
            music.Play();
        }
    }

    void OnTriggerExit()
    {
        Destroy(this);
    }
}
