// The host's part, as Unity would play the game: builds the main menu and then the level in code,
// with every script on its own object and its fields joined as the scene joins them, and walks
// the player through the triggers frame by frame until the win screen asks for scene 4.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

// Count of Host.sceneRequests entries Run has already printed; the menu loop ends once it reaches
// 1.
int printed = 0;

// Scene 0: the main menu.
new GameObject("main menu").AddComponent<Mainmenuchange>();
// Space is held through every menu frame, until Host.Clear releases it.
Host.keys.Add(KeyCode.Space);
while (printed == 0)
{
    Run(1);
}
// Drops the menu's objects, coroutines and contacts, but sceneRequests is kept, so printed still
// matches it.
Host.Clear();

// Scene 1: the level. The player walks along x through the triggers, which stand 10 apart.
GameObject player = new GameObject("player") { tag = "Player" };
// The default size 1 against a trigger volume of size 4 means the two overlap once their x values
// are within 2.5, so the player enters the trigger at 10 at x = 7.5.
player.AddComponent<BoxCollider>();
Animator stance = player.AddComponent<Animator>();
stance.SetBool("isCrouching", false);
stance.SetBool("isRunning", false);

GameObject lamp = Thing("flickering lamp", 0, 5);
Light flickering = lamp.AddComponent<Light>();
LightFlicker flicker = lamp.AddComponent<LightFlicker>();
(flicker.minWaitTime, flicker.maxWaitTime) = (0.2f, 1f);

// Triggers stand at z 0 on the player's line, 10 apart and 4 wide, so the player is never inside
// two at once.
LightChange change = Trigger<LightChange>(10);
GameObject[] reds = Things("red light", 5);
(change.red1, change.red2, change.red3, change.red4, change.red5) = (reds[0], reds[1], reds[2], reds[3], reds[4]);

PowerOff power = Trigger<PowerOff>(20);
GameObject[] lights = Things("hall light", 7);
(power.light1, power.light2, power.light3, power.light4) = (lights[0], lights[1], lights[2], lights[3]);
(power.light5, power.light6, power.light7) = (lights[4], lights[5], lights[6]);
(power.audioSource, power.music) = (Sound("power down"), Sound("music"));

SoundTrigger bang = Trigger<SoundTrigger>(30);
(bang.sound, bang.light1, bang.light2) = (Sound("bang"), Thing("stair light"), Thing("porch light"));

wakeUp wake = Trigger<wakeUp>(40);
(wake.ui, wake.disappear, wake.destroyLight) = (Thing("wake-up prompt"), Thing("figure"), Thing("bedside light"));
(wake.laugh, wake.interferance) = (Sound("laugh"), Sound("interference"));

interact note = Trigger<interact>(50);
(note.ui, note.interactSound) = (Thing("note text"), Sound("paper"));

// This one collider, at z 10 and so off the player's line, goes to both lockDoor and pickupKey, so
// the Visits at 60 and 70 report the same door.
BoxCollider lockedDoor = Thing("locked door", 65, 10).AddComponent<BoxCollider>();
lockDoor doorLock = Trigger<lockDoor>(60);
(doorLock.doorcolliderhere, doorLock.ui, doorLock.lockSound) = (lockedDoor, Thing("locked prompt"), Sound("rattle"));
pickupKey key = Trigger<pickupKey>(70);
(key.doorcolliderhere, key.ui, key.key, key.item_pickup_sound) = (lockedDoor, Thing("key message"), Thing("key"), Sound("key pickup"));

openDoor door = Trigger<openDoor>(80);
// This Animator sits on the openDoor trigger's own object, and the Visit at 80 reads its 'open'
// bool.
Animator doorAnimator = door.gameObject.AddComponent<Animator>();
(door.ui, door.door) = (Thing("door prompt"), Sound("creak"));

SceneChange exit = Trigger<SceneChange>(90);
(exit.ui, exit.anim) = (Thing("exit prompt"), Thing("exit door").AddComponent<Animator>());

pickupcrowbar crowbar = Trigger<pickupcrowbar>(100);
(crowbar.ui, crowbar.key, crowbar.SUPERSPOOK) = (Thing("crowbar message"), Thing("crowbar", 100), Thing("scare"));
(crowbar.doorcolliderhere, crowbar.terror) = (Thing("cellar door", 105, 10).AddComponent<BoxCollider>(), Sound("terror"));
(crowbar.animZombie, crowbar.zombie, crowbar.roomlight) = (Thing("zombie body"), Thing("zombie", 100, 6), Thing("room light"));
// The Visit at 100 reads this Animator through GetComponent, which would give null without it.
crowbar.animZombie.AddComponent<Animator>();
crowbar.item_pickup_sound = Sound("crowbar pickup");

Trigger<WinScreen>(110);

// The enemy patrols its own corridor, out of the player's way.
GameObject enemyBody = Thing("enemy", 40, 40);
enemyBody.tag = "Enemy";
enemyBody.AddComponent<BoxCollider>();
enemyBody.AddComponent<Animator>();
enemyBody.AddComponent<AudioSource>();
NPCSimplePatrol enemy = enemyBody.AddComponent<NPCSimplePatrol>();
(enemy.agent, enemy.OtherPlayerObject, enemy.target) = (enemyBody.AddComponent<NavMeshAgent>(), player, player.transform);
(enemy.sprintRadius, enemy.chaseRadius, enemy.interestRadius, enemy.killRadius) = (5, 3, 15, 1);
(enemy.SpottedSound, enemy.rev, enemy.laugh1) = (new AudioClip(), new AudioClip(), new[] { new AudioClip() });
// The waypoints at x 40 and 60, both at z 40, keep the patrol 40 units from the player's line.
Host.Set(enemy, "_patrolWaiting", true);
Host.Set(enemy, "_totalWaitTime", 2f);
Host.Set(enemy, "_patrolPoints", new List<Waypoint> { Thing("waypoint A", 40, 40).AddComponent<Waypoint>(), Thing("waypoint B", 60, 40).AddComponent<Waypoint>() });

// Each Visit starts where the last one left off: here the player walks from 0, enters at 7.5,
// still touches at 12.5 and is out at 13.
Visit(10, false, () => $"red lights shown: {reds.Count(red => red.activeSelf)} of 5",
    () => "red lights stay on");
Visit(20, false, () => $"hall lights off: {lights.Count(light => !light.activeSelf)} of 7, playing: {Playing(power.audioSource, power.music)}",
    () => $"PowerOff removed: {power.gameObject.GetComponent<PowerOff>() == null}");
Visit(30, false, () => $"playing: {Playing(bang.sound)}, off: {Off(bang.light1, bang.light2)}",
    () => $"'bang' played {bang.sound.played.Count} time(s)");
Visit(40, false, () => $"prompt shown: {wake.ui.activeSelf}",
    () => $"prompt, figure, interference destroyed: {wake.ui == null}, {wake.disappear == null}, {wake.interferance == null}; playing: {Playing(wake.laugh)}; off: {Off(wake.destroyLight)}");
Visit(50, true, () => $"note shown: {note.ui.activeSelf}, playing: {Playing(note.interactSound)}",
    () => $"note shown: {note.ui.activeSelf}");
Visit(60, true, () => $"locked prompt shown: {doorLock.ui.activeSelf}, playing: {Playing(doorLock.lockSound)}, door collider on: {lockedDoor.enabled}",
    () => $"locked prompt shown: {doorLock.ui.activeSelf}");
Visit(70, true, () => $"key message shown: {key.ui.activeSelf}, door collider on: {lockedDoor.enabled}, key destroyed: {key.key == null}, playing: {Playing(key.item_pickup_sound)}",
    () => $"key message shown: {key.ui.activeSelf}");
// The player walks from 73 back down to 60 in steps of -0.5, passing through the key trigger at 70
// again.
Visit(60, false, () => $"locked prompt destroyed: {doorLock.ui == null}",
    () => "the way is open");
Visit(80, true, () => $"prompt shown: {door.ui.activeSelf}, open: {doorAnimator.GetBool("open")}, playing: {Playing(door.door)}",
    () => $"prompt shown: {door.ui.activeSelf}, open: {doorAnimator.GetBool("open")}");
Visit(90, true, () => $"prompt shown: {exit.ui.activeSelf}, exit door plays '{exit.anim.state}'",
    () => $"prompt shown: {exit.ui.activeSelf}");
Visit(100, true, () => $"agony: {crowbar.animZombie.GetComponent<Animator>().GetBool("agony")}, zombie at {crowbar.zombie.transform.position}, message shown: {crowbar.ui.activeSelf}, cellar door collider on: {crowbar.doorcolliderhere.GetComponent<BoxCollider>().enabled}, scare shown: {crowbar.SUPERSPOOK.activeSelf}, terror on: {crowbar.terror.GetComponent<AudioSource>().enabled}, playing: {Playing(crowbar.item_pickup_sound)}, off: {Off(crowbar.roomlight)}",
    () => $"message shown: {crowbar.ui.activeSelf}, crowbar at {crowbar.key.transform.position}");
// E is held from the moment the player stands at the win screen trigger, and stays held while
// frames run.
WalkTo(110);
Host.keys.Add(KeyCode.E);
while (!Host.sceneRequests.Contains(4))
{
    Run(1);
}
Console.WriteLine($"x=110 win screen; enemy at {enemyBody.transform.position}");

// Runs frames of 0.1 s and prints each new scene request.
void Run(int frames)
{
    for (int i = 0; i < frames; i++)
    {
        Host.Frame(0.1f);
        // Prints every request past printed and moves printed up to Count, so each request is
        // printed once.
        for (; printed < Host.sceneRequests.Count; printed++)
        {
            Console.WriteLine($"scene {Host.sceneRequests[printed]} requested");
        }
    }
}

// Walks the player along x at 5 units a second.
void WalkTo(float x)
{
    // The exact comparison ends because positions stay multiples of 0.5, which are exact in float,
    // so the last clamped step lands on x; 73 to 60 takes 26 steps, one frame each.
    while (player.transform.position.x != x)
    {
        float from = player.transform.position.x;
        // y and z go back to 0 on each step, keeping the player on the triggers' line.
        player.transform.position = new Vector3(from + Math.Clamp(x - from, -0.5f, 0.5f), 0, 0);
        Run(1);
    }
}

// Walks into the trigger at x, holds E there for a moment where asked, walks out, and prints
// what changed inside and after leaving.
void Visit(float x, bool holdE, Func<string> inside, Func<string> left)
{
    WalkTo(x);
    if (holdE)
    {
        Host.keys.Add(KeyCode.E);
        // Three frames of 0.1 s, so E is held for 0.3 s while the player stands at x.
        Run(3);
        Host.keys.Remove(KeyCode.E);
    }
    // Read before walking out, since leaving sends OnTriggerExit and may change what is shown.
    string seen = inside();
    // At x + 3 the gap exceeds the 2.5 of the two half widths, so the player has left; at x + 2.5
    // it would still touch.
    WalkTo(x + 3);
    Console.WriteLine($"x={x} {seen}; after leaving: {left()} (flickering lamp on: {flickering.enabled})");
}

// The default z of 20 keeps props off the player's line at z 0.
GameObject Thing(string name, float x = 0, float z = 20)
{
    var thing = new GameObject(name);
    thing.transform.position = new Vector3(x, 0, z);
    return thing;
}

GameObject[] Things(string name, int count) => Enumerable.Range(1, count).Select(i => Thing($"{name} {i}")).ToArray();

AudioSource Sound(string name)
{
    AudioSource source = Thing(name).AddComponent<AudioSource>();
    // The clip is named after the source so Playing can print it.
    source.clip = new AudioClip { name = name };
    return source;
}

// Names of the sources reporting isPlaying, comma separated; an empty string when none do.
string Playing(params AudioSource[] sources) => string.Join(", ", sources.Where(source => source.isPlaying).Select(source => source.clip.name));

string Off(params GameObject[] things) => string.Join(", ", things.Where(thing => !thing.activeSelf).Select(thing => thing.name));

// A trigger volume, four units wide, on the player's path.
T Trigger<T>(float x) where T : MonoBehaviour, new()
{
    GameObject volume = Thing(typeof(T).Name, x, 0);
    BoxCollider box = volume.AddComponent<BoxCollider>();
    (box.isTrigger, box.size) = (true, new Vector3(4, 4, 4));
    // The script goes on the volume itself, as Host sends trigger messages only to scripts on the
    // trigger's object.
    return volume.AddComponent<T>();
}
