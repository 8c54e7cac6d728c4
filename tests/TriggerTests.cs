/*
 * Tests for the menu, the flickering light and the trigger-zone scripts. Each test uses the shared
 * Scene helpers to add the script to an object, assign its public references, and drive it by
 * moving the player or a crate in and out of the zone, holding a key and stepping frames. The
 * tests then check what became active, which sounds played, what was destroyed and which scene
 * indexes were requested. Crates are Untagged bodies, so they separate the triggers that react to
 * any collider from those that react only to the player.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The menu, the lights and the trigger scripts, each joined as a scene joins it.</summary>
public class TriggerTests : Scene
{
    /// <summary>
    /// Returns count new objects; the trigger scripts switch these objects on and off.
    /// </summary>
    static GameObject[] Things(int count) => Enumerable.Range(0, count).Select(i => Thing()).ToArray();

    [Fact]
    public void SpaceOnTheMenuAsksForSceneOne()
    {
        Thing("menu").AddComponent<Mainmenuchange>();
        Frames(1);
        // Before Space is held, a frame passes with no scene request, so the menu only asks for
        // scene one on the key press.
        Assert.Empty(Host.sceneRequests);
        Hold(KeyCode.Space);
        Frames(1);
        Assert.Equal(new[] { 1 }, Host.sceneRequests);
    }

    [Fact]
    public void LightTogglesAfterEachWait()
    {
        GameObject lamp = Thing("lamp");
        Light light = lamp.AddComponent<Light>();
        LightFlicker flicker = lamp.AddComponent<LightFlicker>();
        // With minimum and maximum wait both 1, the flicker follows a fixed schedule: on after the
        // first frame, off after the next, and on again two frames later.
        flicker.minWaitTime = flicker.maxWaitTime = 1;
        Frames(1);
        Assert.True(light.enabled);
        Frames(1);
        Assert.False(light.enabled);
        Frames(2);
        Assert.True(light.enabled);
    }

    [Fact]
    public void RedLightsHiddenUntilAnythingEnters()
    {
        LightChange change = Trigger<LightChange>();
        GameObject[] reds = Things(5);
        (change.red1, change.red2, change.red3, change.red4, change.red5) = (reds[0], reds[1], reds[2], reds[3], reds[4]);
        // An Untagged crate that starts outside the zone, so that entering shows the zone reacts
        // to any collider, not only the player.
        GameObject crate = Body("Untagged", Away);
        Frames(1);
        // The red lights start hidden after the first frame, before anything has entered.
        Assert.All(reds, red => Assert.False(red.activeSelf));
        MoveTo(crate, Origin);
        Assert.All(reds, red => Assert.True(red.activeSelf));
    }

    [Fact]
    public void PowerOffTakesAnyColliderAndIsGoneAfterItLeaves()
    {
        PowerOff power = Trigger<PowerOff>();
        GameObject[] lights = Things(7);
        (power.light1, power.light2, power.light3, power.light4) = (lights[0], lights[1], lights[2], lights[3]);
        (power.light5, power.light6, power.light7) = (lights[4], lights[5], lights[6]);
        (power.audioSource, power.music) = (Sound(), Sound());
        GameObject crate = Body("Untagged", Away);
        MoveTo(crate, Origin);
        Assert.All(lights, light => Assert.False(light.activeSelf));
        Assert.True(power.audioSource.isPlaying && power.music.isPlaying);
        // Leaving the zone removes the PowerOff component, so re-entering afterwards no longer
        // switches lights off; lights[0], turned back on by hand, stays on.
        MoveTo(crate, Away);
        Assert.Null(power.gameObject.GetComponent<PowerOff>());
        lights[0].SetActive(true);
        MoveTo(crate, Origin);
        Assert.True(lights[0].activeSelf);
    }

    [Fact]
    public void SoundTriggerPlaysOnceForThePlayerOnly()
    {
        SoundTrigger trigger = Trigger<SoundTrigger>();
        (trigger.sound, trigger.light1, trigger.light2) = (Sound(), Thing(), Thing());
        // The crate's entry is ignored; only the player makes the sound play and hides both
        // lights, and within two frames it has played exactly once.
        MoveTo(Body("Untagged", Away), Origin);
        Assert.Empty(trigger.sound.played);
        MoveTo(player, Origin);
        Frames(2);
        Assert.Single(trigger.sound.played);
        Assert.False(trigger.light1.activeSelf || trigger.light2.activeSelf);
    }

    [Fact]
    public void WakeUpShowsThePromptAndClearsTheRoomOnLeaving()
    {
        wakeUp wake = Trigger<wakeUp>();
        (wake.ui, wake.disappear, wake.destroyLight) = (Thing(), Thing(), Thing());
        (wake.laugh, wake.interferance) = (Sound(), Sound());
        GameObject crate = Body("Untagged", Away);
        Frames(1);
        Assert.False(wake.ui.activeSelf);
        MoveTo(crate, Origin);
        MoveTo(crate, Away);
        // A crate passing through leaves everything in place and plays no laugh; only the player
        // counts.
        Assert.True(wake.ui != null && wake.disappear != null && wake.interferance != null);
        Assert.Empty(wake.laugh.played);
        MoveTo(player, Origin);
        Assert.True(wake.ui.activeSelf);
        MoveTo(player, Away);
        // These comparisons use Unity's overloaded null check, so they are true once the player's
        // exit has destroyed the prompt, the disappear object and interferance.
        Assert.True(wake.ui == null && wake.disappear == null && wake.interferance == null);
        Assert.True(wake.laugh.isPlaying);
        Assert.False(wake.destroyLight.activeSelf);
        MoveTo(player, Origin);
        MoveTo(player, Away);
        // A second visit by the player does not replay the laugh.
        Assert.Single(wake.laugh.played);
    }

    [Fact]
    public void InteractShowsTheMessageOnceWhileEIsHeld()
    {
        interact thing = Trigger<interact>();
        (thing.ui, thing.interactSound) = (Thing(), Sound());
        MoveTo(player, Origin);
        Assert.False(thing.ui.activeSelf);
        // E has to be held while the player is inside the zone; two frames later the message is
        // shown and the interact sound has played once.
        Hold(KeyCode.E);
        Frames(2);
        Assert.True(thing.ui.activeSelf);
        Assert.Single(thing.interactSound.played);
        MoveTo(player, Away);
        Assert.False(thing.ui.activeSelf);
    }

    [Fact]
    public void KeyEnablesTheLockedDoorOnce()
    {
        // The lock and the key sit at separate spots, so the player can visit them one at a time.
        Vector3 lockAt = Origin, keyAt = new Vector3(10, 0, 0);
        lockDoor doorLock = Trigger<lockDoor>(lockAt);
        pickupKey key = Trigger<pickupKey>(keyAt);
        BoxCollider door = Body("door", Away).GetComponent<BoxCollider>();
        (doorLock.doorcolliderhere, doorLock.ui, doorLock.lockSound) = (door, Thing(), Sound());
        (key.doorcolliderhere, key.ui, key.key, key.item_pickup_sound) = (door, Thing(), Thing("key"), Sound());
        // E is already held when the player enters each zone, so pickups happen on the frames
        // after entering.
        Hold(KeyCode.E);
        MoveTo(player, lockAt);
        Assert.True(doorLock.ui.activeSelf && doorLock.lockSound.isPlaying);
        // The locked door's collider is switched off when the player first reaches the lock.
        Assert.False(door.enabled);
        MoveTo(player, Away);
        MoveTo(player, lockAt);
        // Coming back to the lock before fetching the key keeps the lock's prompt.
        Assert.True(doorLock.ui != null);
        MoveTo(player, keyAt);
        Frames(2);
        // Picking up the key re-enables the door's collider and destroys the key object.
        Assert.True(key.ui.activeSelf && door.enabled && key.key == null);
        Assert.Single(key.item_pickup_sound.played);
        MoveTo(player, lockAt);
        Assert.False(key.ui.activeSelf);
        // After the key is taken, visiting the lock hides the key prompt and the lock's prompt is
        // gone (Unity null).
        Assert.True(doorLock.ui == null);
        MoveTo(player, Away);
    }

    [Fact]
    public void DoorOpensOnEOrForAnEnemyAndClosesOnLeaving()
    {
        openDoor door = Trigger<openDoor>();
        Animator anim = door.gameObject.AddComponent<Animator>();
        (door.ui, door.door) = (Thing(), Sound());
        MoveTo(player, Origin);
        Assert.True(door.ui.activeSelf);
        // Just standing in the zone shows the prompt but neither opens the door nor plays the
        // sound.
        Assert.False(anim.GetBool("open") || door.door.isPlaying);
        Hold(KeyCode.E);
        Frames(1);
        Assert.True(anim.GetBool("open") && door.door.isPlaying);
        MoveTo(player, Away);
        Assert.False(door.ui.activeSelf || anim.GetBool("open"));
        // An Enemy-tagged body opens the door with no key press.
        MoveTo(Body("Enemy", Away), Origin);
        Frames(2);
        Assert.True(anim.GetBool("open"));
        // Three plays: the E press, the player leaving and the enemy's entry each play the door
        // sound once.
        Assert.Equal(3, door.door.played.Count);
    }

    [Fact]
    public void SceneDoorPlaysItsOpeningOnE()
    {
        SceneChange change = Trigger<SceneChange>();
        (change.ui, change.anim) = (Thing(), Thing().AddComponent<Animator>());
        MoveTo(player, Origin);
        Assert.True(change.ui.activeSelf);
        // The animator has no state until E is pressed, and then it plays openDoor.
        Assert.Null(change.anim.state);
        Hold(KeyCode.E);
        Frames(1);
        Assert.Equal("openDoor", change.anim.state);
        MoveTo(player, Away);
        Assert.False(change.ui.activeSelf);
    }

    [Fact]
    public void CrowbarWakesTheZombieOnce()
    {
        pickupcrowbar crowbar = Trigger<pickupcrowbar>();
        (crowbar.ui, crowbar.key, crowbar.SUPERSPOOK, crowbar.roomlight) = (Thing(), Thing("crowbar"), Thing(), Thing());
        (crowbar.animZombie, crowbar.zombie) = (Thing(), Thing("zombie"));
        Animator zombieAnim = crowbar.animZombie.AddComponent<Animator>();
        crowbar.zombie.transform.forward = new Vector3(1, 0, 0);
        crowbar.doorcolliderhere = Body("door", Away).GetComponent<BoxCollider>();
        (crowbar.terror, crowbar.item_pickup_sound) = (Sound(), Sound());
        MoveTo(player, Origin);
        // Entering without E already hides SUPERSPOOK and disables the door collider.
        Assert.False(crowbar.SUPERSPOOK.activeSelf || crowbar.doorcolliderhere.GetComponent<BoxCollider>().enabled);
        MoveTo(player, Away);
        // Leaving without picking up the crowbar leaves it where it was, at y 0.
        Assert.Equal(0, crowbar.key.transform.position.y);
        MoveTo(player, Origin);
        Hold(KeyCode.E);
        Frames(2);
        Assert.True(zombieAnim.GetBool("agony"));
        // Compared as a formatted string, to two decimals, after the pickup frames.
        Assert.Equal("(2.20, 1.10, 0.00)", crowbar.zombie.transform.position.ToString());
        Assert.True(crowbar.ui.activeSelf && crowbar.SUPERSPOOK.activeSelf);
        Assert.True(crowbar.doorcolliderhere.GetComponent<BoxCollider>().enabled);
        Assert.False(crowbar.terror.GetComponent<AudioSource>().enabled || crowbar.roomlight.activeSelf);
        Assert.Single(crowbar.item_pickup_sound.played);
        MoveTo(player, Away);
        Assert.False(crowbar.ui.activeSelf);
        // After the pickup, leaving moves the crowbar to y 100.
        Assert.Equal(100, crowbar.key.transform.position.y);
    }

    [Fact]
    public void WinAsksForSceneFourOnce()
    {
        Trigger<WinScreen>();
        MoveTo(player, Origin);
        Assert.Empty(Host.sceneRequests);
        Hold(KeyCode.E);
        Frames(2);
        // Holding E for two frames in the zone asks for scene four only once.
        Assert.Equal(new[] { 4 }, Host.sceneRequests);
    }
}
