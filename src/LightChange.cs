/*
 * Hides five assigned objects at start and shows all five again whenever any collider enters this
 * object's trigger, with no tag check.
 */
using UnityEngine;

public class LightChange : MonoBehaviour {

    public GameObject red1;
    public GameObject red2;
    public GameObject red3;
    public GameObject red4;
    public GameObject red5;

    // Use this for initialization
    void Start () {
        red1.SetActive(false);
        red2.SetActive(false);
        red3.SetActive(false);
        red4.SetActive(false);
        red5.SetActive(false);
    }
    void OnTriggerEnter()
    {
        red1.SetActive(true);
        red2.SetActive(true);
        red3.SetActive(true);
        red4.SetActive(true);
        red5.SetActive(true);
    }
}
