using UnityEngine;

/// <summary>
/// Marker component; only its transform position is read as a patrol point.
/// </summary>
public class Waypoint : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
