/*
 * Each test starts a match or a scene through the Play base class, steps it with Run, and checks
 * what enemies, tanks, score and scene effects did. Objects are found by name through Find, Get
 * and All, so names such as "Laser Beam(Clone)" must match the objects that were created. Several
 * tests set positions, targets, health or velocity by hand before stepping, so the results depend
 * on that setup rather than on how the scene moves on its own.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class EnemyTests : Play
{

    /// <summary>The Shifter, one hit from death, placed over tank one.</summary>
    static ShifterEnemy ShifterOverTankOne(float y)
    {
        var shifter = Get<ShifterEnemy>("Shifter");
        shifter.transform.position = new Vector3(-1, y, 0);
        // Setting the target to the Shifter's own x keeps it over tank one instead of sidestepping
        // away, and health 1 lets a single hit kill it.
        shifter.targetx = -1;
        shifter.health = 1;
        return shifter;
    }

    [Fact]
    public void SpiderFollowsItsCurveThenDrops()
    {
        StartMatch("Spider");
        Get<Spider>("Spider").speed = 0.5f;
        Run("*25");
        // t is the curve parameter, speed 0.5 times the elapsed time less one 0.02 step. The
        // expected y equals the cubic Bézier 20u³ + 3·8u²t + 3·30ut² + 0·t³, which has y control
        // points 20, 8, 30 and 0.
        float t = 0.5f * (Time.time - 0.02f), u = 1 - t;
        Assert.Equal(20 - 36 * u * u * t + 30 * u * t * t - 20 * t * t * t, Find("Spider").transform.position.y, 3);
        Run("*30");
        float y = Find("Spider").transform.position.y;
        Run("*4");
        // Once the curve is over, the drop is linear: 4 runs lower y by exactly 4 × 0.25 = 1, with
        // no gravity speed-up.
        Assert.Equal(y - 4 * 0.25f, Find("Spider").transform.position.y, 3);
    }

    [Fact]
    public void SideDiverFollowsItsCurveThenFalls()
    {
        StartMatch("Side Diver");
        var body = Get<Rigidbody2D>("Side Diver");
        float closest = float.MaxValue;
        // Stops as soon as the body stops being kinematic, which marks the end of the curve, and
        // gives up after 400 steps. closest records the nearest approach to (0, -1.9) along the
        // way.
        for (int i = 0; i < 400 && body.isKinematic; i++)
        {
            Run("");
            closest = System.Math.Min(closest, ((Vector2)body.transform.position - new Vector2(0, -1.9f)).magnitude);
        }
        Assert.True(closest < 0.25f);
        Run("*20");
        // After release, the body falls freely under physics to below -2.3.
        Assert.True(body.transform.position.y < -2.3f);
    }

    [Fact]
    public void SwingingSpiderHangsFromItsPivotOnALengtheningThread()
    {
        StartMatch("Swinging Spider");
        var joint = Get<HingeJoint2D>("Swinging Spider");
        for (int i = 0; i < 2; i++)
        {
            Run("*20");
            // Physics holds the spider before its Update lengthens the thread for the next frame.
            Assert.Equal(joint.anchor.y - 0.3f * 0.02f, ((Vector2)joint.transform.position - new Vector2(4, 14)).magnitude, 3);
        }
        // The thread grows at 0.3 per second from zero, so its length equals 0.3 × Time.time to
        // one decimal place.
        Assert.Equal(0.3f * Time.time, joint.anchor.y, 1);
    }

    [Fact]
    public void ShifterSidestepsWhenShotThenDies()
    {
        StartMatch("Shifter");
        var shifter = Get<ShifterEnemy>("Shifter");
        ShootAt(shifter.transform.position);
        Run("");
        // The first shot leaves 2 health, and the Shifter is gone after the third, so three shots
        // kill it.
        Assert.Equal(2, shifter.health);
        Assert.Equal(-2f, shifter.targetx);
        Assert.True(shifter.shiftSound.isPlaying);
        Run("*20");
        // The Shifter reaches its new target within 20 runs, to one decimal place.
        Assert.Equal(-2f, shifter.transform.position.x, 1);
        ShootAt(shifter.transform.position);
        Run("");
        ShootAt(shifter.transform.position);
        Run("");
        Assert.Null(Find("Shifter"));
    }

    [Fact]
    public void LaserBossSettlesInALaneAndFiresABeamThatHitsTanks()
    {
        StartMatch("Laser Boss");
        // Steps up to 2000 times until a beam has been created.
        for (int i = 0; i < 2000 && Find("Laser Beam(Clone)") == null; i++) Run("");
        var boss = Find("Laser Boss");
        Assert.Contains(boss.transform.position.x, new[] { -6f, 0f, 6f });
        // The Animator stub keeps every trigger ever set, so both accumulate. They are sorted so
        // the assertion does not depend on the order they were set in.
        Assert.Equal(new[] { "Angry", "Shoot" }, boss.GetComponent<Animator>().Triggers.OrderBy(s => s));
        Assert.Equal(2.75f, Get<lazerFireScript>("Laser Beam(Clone)").lazerLifespan);
        Run("");
        // The beam is placed on tank Two by hand, so the hit does not depend on which lane the
        // boss chose.
        Find("Laser Beam(Clone)").transform.position = Two.transform.position;
        Run("");
        Assert.True(Two.isBubble);
        Run("*150");
        Assert.Null(Find("Laser Boss"));
        Assert.Null(Find("Laser Beam(Clone)"));
    }

    [Fact]
    public void AShotKillScoresWithEffectsAndAFlyingBubble()
    {
        StartMatch("Shifter");
        ShifterOverTankOne(5);
        // Clearing the list first means the Contains check below sees only clips played by this
        // kill.
        AudioSource.PlayedAtPoint.Clear();
        Run("W");
        for (int i = 0; i < 60 && Find("Shifter") != null; i++) Run("");
        Assert.Null(Find("Shifter"));
        Assert.Equal(100, GameManager.instance.Score);
        Assert.Contains("Enemy Death", AudioSource.PlayedAtPoint.Select(c => c.name));
        Assert.NotNull(Find("Enemy Death FX(Clone)"));
        // One step after the kill, the label shows 20 while Score is already 100. The label counts
        // up to the score over several steps, reaching 0000000100 four steps later.
        Assert.Equal("Score: 0000000020", Label("Score"));
        var bubble = Find("Score Bubble(Clone)");
        Assert.Equal("+100", bubble.GetComponentInChildren<UnityEngine.UI.Text>().text);
        // The score bubble is parented to the Canvas, not to the enemy, so it survives the enemy's
        // destruction until its own time runs out.
        Assert.Equal("Canvas", bubble.transform.parent.name);
        Run("*4");
        Assert.Equal("Score: 0000000100", Label("Score"));
        Run("*50");
        Assert.Null(Find("Score Bubble(Clone)"));
    }

    [Fact]
    public void EnemyContactHitsATankThenBreaksThePlank()
    {
        StartMatch("Shifter");
        // At y 0 and speed 5, the Shifter runs into tank one within 10 steps, and then into the
        // plank.
        ShifterOverTankOne(0).speed = 5;
        Run("*10");
        Assert.True(One.isBubble);
        Assert.NotNull(Find("Plank"));
        Run("*10");
        Assert.Null(Find("Plank"));
        Assert.NotNull(Find("Plank Gibs(Clone)"));
        // Breaking the plank frees tank Two, which later becomes a bubble on its own.
        Assert.False(Two.attached);
        Run("*100");
        Assert.True(Two.isBubble);
    }

    [Fact]
    public void ABrokenPlankAwayFromTheOriginPushesTheTanksFromBelowIt()
    {
        StartMatch("Shifter");
        // With the plank at x 5, tank One is expected to be pushed toward negative x and tank Two
        // toward positive x. The split must therefore be taken about the plank's own position, not
        // about the origin.
        Find("Plank").transform.position = new Vector3(5, -2, 0);
        var shifter = Get<ShifterEnemy>("Shifter");
        shifter.transform.position = new Vector3(5, -2.2f, 0);
        shifter.targetx = 5;
        Run("", "");
        Assert.True(One.Body.velocity.x < 0);
        Assert.True(Two.Body.velocity.x > 0);
    }

    [Fact]
    public void ALostTankDriftsAsABubbleUntilATeammateShootsIt()
    {
        StartMatch();
        Run("S");
        // A velocity of -40 throws tank One out of the play area.
        One.Body.velocity = new Vector2(-40, 0);
        Run("*20");
        Assert.True(One.isBubble);
        Assert.NotNull(Find("Bubble(Clone)"));
        float x = One.transform.position.x;
        Run("*25");
        // As a bubble, the tank drifts 0.5 in x over 25 steps, 0.02 per step, while its height
        // stays between 3.5 and 4.5.
        Assert.Equal(x + 0.5f, One.transform.position.x, 2);
        Assert.InRange(One.transform.position.y, 3.5f, 4.5f);
        ShootAt(One.transform.position);
        Run("");
        Assert.False(One.isBubble);
        Assert.False(One.Body.isKinematic);
        Run("");
        // The bubble object is removed one step after the rescue, not in the same step.
        Assert.Null(Find("Bubble(Clone)"));
    }

    [Fact]
    public void LastTankDownLosesSavesAHigherScoreAndRestartsOrQuits()
    {
        StartMatch("Shifter");
        // Killing the Shifter gives a score of 100 to save as the high score.
        ShootAt(ShifterOverTankOne(5).transform.position);
        Run("");
        GameManager.instance.OnPlayerHit(One, HitSource.Enemy);
        // The match is not lost while tank Two is still in play.
        Assert.False(Find("Lose Text").activeSelf);
        GameManager.instance.OnPlayerHit(Two, HitSource.OutOfBounds);
        Assert.True(Find("Lose Text").activeSelf);
        Assert.True(Find("High Score Congrats").activeSelf);
        Assert.Equal("High Score: 100", Label("High Score"));
        Run("E", "");
        // The "E" input restarts the Game scene, and the saved high score of 100 is still shown
        // after the reload.
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.False(Find("Lose Text").activeSelf);
        Assert.Equal("High Score: 100", Label("High Score"));
        GameManager.instance.OnPlayerHit(One, HitSource.Enemy);
        GameManager.instance.OnPlayerHit(Two, HitSource.Enemy);
        // There has been no kill since the restart, so this loss does not beat the saved 100 and
        // no congratulation is shown.
        Assert.False(Find("High Score Congrats").activeSelf);
        Run("Escape", "");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void CameraShakesAndSettlesWhileWaterWavesAndPropsScatter()
    {
        Start("Game");
        Run("*2");
        var camera = Find("Main Camera").transform;
        var shake = camera.GetComponent<CameraShakeScript>();
        shake.activate(0.5f, 0.2f);
        Run("*3");
        // After the shake, the camera returns exactly to its rest position (0, 0, -10). A second,
        // shorter shake must settle within 6 steps.
        Assert.NotEqual(new Vector3(0, 0, -10), camera.position);
        shake.activate(0.3f, 0.1f);
        Run("*6");
        Assert.Equal(new Vector3(0, 0, -10), camera.position);
        float[] surface = Get<MeshFilter>("Water").mesh.vertices.Take(40).Select(v => v.y).ToArray();
        // The first 40 vertices form the water surface, within 0.2 of y = -5, and they change on
        // the next step.
        Assert.All(surface, y => Assert.InRange(y, -5.2f, -4.8f));
        Run("");
        Assert.NotEqual(surface, Get<MeshFilter>("Water").mesh.vertices.Take(40).Select(v => v.y));
        Assert.Equal(new Vector3(-9.89f, -5, 0).x, Find("Left Emitter").transform.position.x, 2);
        Assert.Equal(9.89f, Find("Right Emitter").transform.position.x, 2);
        Assert.All(All("Cloud(Clone)"), c => Assert.InRange(c.transform.position.y, 6, 10));
        Assert.Equal(4, All("Cloud(Clone)").Count);
        Assert.True(Get<AudioSource>("Music").isPlaying);
        // Fixing the random seed makes the 1000-step run repeatable, so the check that some cloud
        // has turned (negative x scale) gives the same result every run.
        Random.InitState(1);
        Run("*1000");
        Assert.Contains(All("Cloud(Clone)"), c => c.transform.localScale.x < 0);
    }
}
