using System.Collections;
using UnityEngine;

/// <summary>
/// Toggles the attached Light on and off at random intervals for as long as the object lives.
/// </summary>
public class LightFlicker : MonoBehaviour
{
    private Light flickerLight;
    public float minWaitTime;
    public float maxWaitTime;

    private void Start()
    {
        // Needs a Light component on the same object.
        flickerLight = GetComponent<Light>();
        StartCoroutine(Flashing());
    }

    private IEnumerator Flashing()
    {
        while (true)
        {
            // Each wait is drawn fresh between minWaitTime and maxWaitTime, so keep minWaitTime no
            // greater than maxWaitTime.
            yield return new WaitForSeconds(Random.Range(minWaitTime, maxWaitTime));
            // Flip the value of the enabled variable from True to False or vice versa.
            flickerLight.enabled = !flickerLight.enabled;
        }
    }
}
