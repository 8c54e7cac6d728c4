/*
 * Tests for one patrolling enemy: it walks between waypoints placed along the z axis, sees or
 * hears the player, chases, and reloads the level when it gets close enough. The constructor
 * builds the enemy and the player and wires them together. Each test then adjusts a field or moves
 * the player, steps frames and checks several things: the enemy's own isChasing flag, the agent
 * speed, the z position, and which clips the voice source played.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The enemy at the origin facing +z, with its own NavMeshAgent as agent, an Animator and one
/// AudioSource; the player, with its Animator, is OtherPlayerObject and target.
/// </summary>
public class EnemyTests : Scene
{
    /// <summary>
    /// The behaviour under test, whose public and private fields each test sets before stepping
    /// frames.
    /// </summary>
    readonly NPCSimplePatrol enemy;
    readonly NavMeshAgent agent;
    readonly AudioSource voice;
    readonly Animator stance;
    /// <summary>
    /// Fresh clips that tests can recognise by reference in voice.played, telling the patrol laugh
    /// apart from the spotted sound.
    /// </summary>
    readonly AudioClip laugh = new AudioClip(), spotted = new AudioClip();

    public EnemyTests()
    {
        GameObject body = Body("Enemy", Origin);
        agent = body.AddComponent<NavMeshAgent>();
        body.AddComponent<Animator>();
        voice = body.AddComponent<AudioSource>();
        enemy = body.AddComponent<NPCSimplePatrol>();
        // The player's Animator holds the isCrouching and isRunning flags that the crouch and
        // hearing tests toggle to change what the enemy notices.
        stance = player.AddComponent<Animator>();
        (enemy.agent, enemy.OtherPlayerObject, enemy.target) = (agent, player, player.transform);
        (enemy.laugh1, enemy.SpottedSound, enemy.rev) = (new[] { laugh }, spotted, new AudioClip());
    }

    /// <summary>
    /// Read from the enemy's own Animator, not the player's stance Animator.
    /// </summary>
    bool Chasing => enemy.GetComponent<Animator>().GetBool("isChasing");
    float Z => enemy.transform.position.z;

    /// <summary>
    /// Stores waypoints in the private _patrolPoints list, in the order given, each at x 0 and y 0
    /// on the z axis, so that z alone tracks progress.
    /// </summary>
    void Patrol(params float[] zs) => Host.Set(enemy, "_patrolPoints", zs.Select(z =>
    {
        Waypoint point = Thing("waypoint").AddComponent<Waypoint>();
        point.transform.position = new Vector3(0, 0, z);
        return point;
    }).ToList());

    [Fact]
    public void WalksToTheFirstWaypointThenOnToTheOtherLaughingOnce()
    {
        Patrol(9, -9);
        Frames(1);
        // Patrol speed is 1.8, and one frame moves 0.9 toward z 9, which is half the speed.
        Assert.Equal(1.8f, agent.speed);
        Assert.Equal(0.9f, Z, 3);
        Frames(11);
        Assert.Equal(5.4f, Z, 3);
        // Only one laugh is expected, even though the enemy has reached the first waypoint and
        // turned toward the second.
        Assert.Single(voice.played, laugh);
    }

    [Fact]
    public void WaitsAtTheWaypointWhenPatrolWaiting()
    {
        Host.Set(enemy, "_patrolWaiting", true);
        Host.Set(enemy, "_totalWaitTime", 2f);
        Patrol(9, -9);
        // With waiting on, the enemy is still parked at z 9 after 12 frames, and one more frame
        // ends the two-unit wait and moves it 0.9 back toward -9.
        Frames(12);
        Assert.Equal(9, Z, 3);
        Frames(1);
        Assert.Equal(8.1f, Z, 3);
        Assert.Equal(2, voice.played.Count(clip => clip == laugh));
    }

    [Fact]
    public void KeepsChasingWhatItSeesAsItsWaitEnds()
    {
        Host.Set(enemy, "_patrolWaiting", true);
        Host.Set(enemy, "_totalWaitTime", 2f);
        Patrol(9, -9);
        Frames(12);
        // The player appears ahead of the waiting enemy, so it must switch to chase speed and
        // leave the waypoint instead of finishing its wait.
        MoveTo(player, new Vector3(0, 0, 15));
        Assert.True(Chasing);
        Assert.Equal(4.5f, agent.speed);
        Assert.True(Z > 9);
    }

    [Fact]
    public void StaysPutWithOneWaypoint()
    {
        // With a single waypoint the enemy is expected not to move at all.
        Patrol(9);
        Frames(4);
        Assert.Equal(0, Z);
    }

    [Fact]
    public void SeesThePlayerAheadAndChases()
    {
        player.transform.position = new Vector3(0, 0, 7);
        // Two frames from seeing the player at z 7 bring the enemy to z 4.5 at chase speed 4.5,
        // with the spotted sound played once.
        Frames(2);
        Assert.True(Chasing);
        Assert.Equal(4.5f, agent.speed);
        Assert.Equal(4.5f, Z, 3);
        Assert.Single(voice.played, spotted);
    }

    [Fact]
    public void CrouchingShortensSight()
    {
        stance.SetBool("isCrouching", true);
        // Standing, the player at z 7 is seen (as in SeesThePlayerAheadAndChases); crouching, it
        // is missed at 7 and only seen at 3.
        MoveTo(player, new Vector3(0, 0, 7));
        Assert.False(Chasing);
        MoveTo(player, new Vector3(0, 0, 3));
        Assert.True(Chasing);
    }

    [Fact]
    public void AWallBlocksSight()
    {
        // A body between the enemy and a player at z 7 keeps the enemy from chasing.
        Body("wall", new Vector3(0, 0, 3));
        MoveTo(player, new Vector3(0, 0, 7));
        Assert.False(Chasing);
    }

    [Fact]
    public void HearsARunningPlayerBehind()
    {
        enemy.sprintRadius = 5;
        // Behind the enemy and inside sprintRadius 5, the player is not noticed until the running
        // flag is set, and then the enemy moves toward negative z.
        MoveTo(player, new Vector3(0, 0, -4));
        Assert.False(Chasing);
        stance.SetBool("isRunning", true);
        Frames(1);
        Assert.True(Chasing);
        Assert.True(Z < 0);
    }

    [Fact]
    public void ChasesAnyoneWithinChaseRadius()
    {
        enemy.chaseRadius = 2;
        // Inside chaseRadius the player is caught even while behind the enemy, without being seen
        // or running.
        MoveTo(player, new Vector3(0, 0, -1.5f));
        Assert.True(Chasing);
        Assert.Equal(4.5f, agent.speed);
        Assert.Single(voice.played, spotted);
    }

    [Fact]
    public void FollowsWithinInterestRadiusOnceChasing()
    {
        enemy.interestRadius = 20;
        MoveTo(player, new Vector3(0, 0, 7));
        // Once chasing, the enemy keeps following a player who moves behind it within
        // interestRadius 20, so z stays below 2.25.
        MoveTo(player, new Vector3(0, 0, -5));
        Assert.True(Z < 2.25f);
    }

    [Fact]
    public void KillingReloadsTheCurrentLevel()
    {
        // Host.sceneRequests records every request, so the setup load shows up as the first 3 and
        // the kill's reload of the current level as the second.
        SceneManager.LoadScene(3);
        enemy.killRadius = 1;
        MoveTo(player, new Vector3(0, 0, -0.8f));
        Assert.Equal(new[] { 3, 3 }, Host.sceneRequests);
    }
}
