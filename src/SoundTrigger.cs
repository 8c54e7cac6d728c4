/*
 * Plays a sound and switches off two light objects the first time the tagged Player is found in
 * the trigger; the played flag stops any repeat.
 */
using UnityEngine;

public class SoundTrigger : MonoBehaviour {

    public AudioSource sound;
    private bool played;

    public GameObject light1;
    public GameObject light2;
    // Use this for initialization
    void Start () {
        played = false;
    }

    void OnTriggerStay(Collider other)
    {
        if (played == false)
        {
            if (other.gameObject.tag == "Player")
            {
                played = true;
                sound.Play();
                light1.SetActive(false);
                light2.SetActive(false);
            }
        }
    }
}
