/*
 * Shows the ui object and plays the sound the first time a Player-tagged collider holds E inside
 * this trigger; leaving the trigger hides the ui again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class interact : MonoBehaviour {

	public GameObject ui;
	public AudioSource interactSound;
	bool played;
	// Use this for initialization
	void Start ()
	{
		ui.SetActive (false);
		played = false;
	}
	
	void OnTriggerStay (Collider other) {
		if(played == false && other.gameObject.tag == "Player" && Input.GetKey(KeyCode.E))
		{
			// Nothing resets this flag after Start, so later visits never reopen the ui or replay
			// the sound.
			played = true;
			ui.SetActive(true);
            interactSound.Play();
		}
	}

	void OnTriggerExit ()
	{
		ui.SetActive(false);
	}


}
