using UnityEngine;
using Xunit;

// The stand-in's host state is static: one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh scene for each test, with a player (tag Player, BoxCollider) standing away from
/// everything; frames are half a second long.
/// </summary>
public abstract class Scene
{
    protected static readonly Vector3 Origin = new Vector3(0, 0, 0);
    protected static readonly Vector3 Away = new Vector3(50, 0, 0);
    protected readonly GameObject player;

    protected Scene()
    {
        Host.Clear();
        Host.sceneRequests.Clear();
        player = Body("Player", Away);
    }

    protected static GameObject Thing(string name = "thing") => new GameObject(name);

    protected static AudioSource Sound() => Thing("sound").AddComponent<AudioSource>();

    protected static GameObject Body(string tag, Vector3 at)
    {
        var body = new GameObject(tag) { tag = tag };
        body.transform.position = at;
        body.AddComponent<BoxCollider>();
        return body;
    }

    /// <summary>A trigger volume, two units wide, carrying script T.</summary>
    protected static T Trigger<T>(Vector3 at = default) where T : MonoBehaviour, new()
    {
        GameObject volume = Body(typeof(T).Name, at);
        volume.GetComponent<BoxCollider>().isTrigger = true;
        volume.GetComponent<BoxCollider>().size = new Vector3(2, 2, 2);
        return volume.AddComponent<T>();
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Host.Frame(0.5f);
        }
    }

    protected static void MoveTo(GameObject body, Vector3 at)
    {
        body.transform.position = at;
        Frames(1);
    }

    protected static void Hold(KeyCode key) => Host.keys.Add(key);
}
