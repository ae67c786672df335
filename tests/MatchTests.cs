/*
 * Drives the Game and PlayerSelect scenes through Play's helpers and checks how a match behaves:
 * which tanks appear, landing on and moving along the plank, jumping, flipping, firing limits,
 * shot bounces and powerups. Each test starts a scene, feeds input lines through Run, then reads
 * state back from named objects and components, such as the test tanks, the plank's joint and the
 * list of shot clones. Most tests use StartMatch, which destroys the listed enemies and the
 * powerup and makes the plank kinematic, so only input moves the tanks.
 */
using System.Linq;
using TeamUtility.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MatchTests : Play
{
    /// <summary>
    /// The plank's FixedJoint2D anchor.x changes with left and right input, so these tests use it
    /// as the tank's place along the plank.
    /// </summary>
    static FixedJoint2D OneJoint { get { return Get<FixedJoint2D>("Plank"); } }

    [Fact]
    public void MatchAloneKeepsTheTestTanksAndShowsTheHighScore()
    {
        Start("Game");
        // HighScore is written between the two starts, and the label read after the second start
        // must show it: 700 becomes "High Score: 700".
        PlayerPrefs.SetInt("HighScore", 700);
        PlayerPrefs.Save();
        Start("Game");
        Run("");
        Assert.NotNull(One);
        Assert.NotNull(Two);
        // Starting Game directly spawns no Tank(Clone), so only the scene's two test tanks exist.
        Assert.Empty(All("Tank(Clone)"));
        Assert.Equal("High Score: 700", Label("High Score"));
        Assert.Equal(new Vector3(0, -5.5f, 0), Find("Water").transform.position);
    }

    [Fact]
    public void MatchFromPlayerSelectSpawnsTheChosenTanks()
    {
        Start("PlayerSelect");
        Run("E", "Return", "E", "Return", "", "E", "", "");
        // Arriving from player select removes the test tanks, and the spawned clones carry each
        // player's chosen sprite, shot, id and x position in player order, at x -3 and -1.
        Assert.Null(Find("Test Tank One"));
        var tanks = All("Tank(Clone)").Select(t => t.GetComponent<Player>()).ToArray();
        Assert.Equal(new[] { "Tank Blue", "Tank Green" }, tanks.Select(t => t.GetComponent<SpriteRenderer>().sprite.name));
        Assert.Equal(new[] { "Shot Blue", "Shot Green" }, tanks.Select(t => t._BulletObject.name));
        Assert.Equal(new[] { PlayerID.One, PlayerID.Two }, tanks.Select(t => t._Player));
        Assert.Equal(new[] { -3f, -1f }, tanks.Select(t => t.transform.position.x));
    }

    [Fact]
    public void TankLandsMovesClampedJumpsAndFlips()
    {
        StartMatch();
        Assert.True(One.attached);
        Assert.Equal(-1.39f, One.transform.position.y, 2);
        Run("D *10");
        Assert.Equal(-0.49f, One.transform.position.x, 1);
        // Holding D long enough leaves anchor.x at exactly 4, so movement along the plank is
        // clamped there.
        Run("D *200");
        Assert.Equal(4f, OneJoint.anchor.x);
        // S lifts the tank: attached turns false and vertical velocity is upward, and it is
        // attached again after the wait.
        Run("S");
        Assert.False(One.attached);
        Assert.True(One.Body.velocity.y > 0);
        Run("*90");
        Assert.True(One.attached);
        // After Q the tank is turned 180 degrees and sits below y -2, beneath its landed height of
        // -1.39.
        Run("Q", "", "");
        Assert.Equal(180f, One.transform.rotation.eulerAngles.z, 1);
        Assert.True(One.transform.position.y < -2);
    }

    [Fact]
    public void ATankLandingAtThePlanksCentreLeavesItLevel()
    {
        // Start is used instead of StartMatch so the plank stays non-kinematic and can turn, and
        // Test Tank Two is removed so only One lands on it.
        Start("Game");
        foreach (string name in new[] { "Spider", "Swinging Spider", "Shifter", "Side Diver", "Laser Boss", "Powerup", "Test Tank Two" })
            Object.Destroy(Find(name));
        // Dropped at x 0, One lands on the plank's centre, so the plank must have zero angular
        // velocity.
        One.transform.position = new Vector3(0, 1, 0);
        Run("*50");
        Assert.True(One.attached);
        Assert.Equal(0f, Get<Rigidbody2D>("Plank").angularVelocity);
    }

    [Fact]
    public void ControlsInvertWhileThePlankIsUpsideDown()
    {
        StartMatch();
        // With the plank turned 180 degrees, D must lower anchor.x instead of raising it.
        Find("Plank").transform.rotation = Quaternion.Euler(0, 0, 180);
        Run("");
        float before = OneJoint.anchor.x;
        Run("D *5");
        Assert.True(OneJoint.anchor.x < before);
    }

    [Fact]
    public void EnergyAllowsThreeQuickShotsEachWithASquash()
    {
        StartMatch();
        Run("W");
        // A single W squashes the tank to an x scale below 1, and after the wait the scale is back
        // to 1.
        Assert.True(One.transform.localScale.x < 1);
        Run("", "W", "", "W", "", "W", "");
        Assert.Equal(3, All("Shot White(Clone)").Count);
        Run("*80");
        Assert.Empty(All("Shot White(Clone)"));
        Assert.Equal(1f, One.transform.localScale.x);
    }

    [Fact]
    public void JoystickFireIsRateLimitedButKeysAreNot()
    {
        StartMatch();
        // Two joystick fire presses close together give one shot, while W straight after still
        // fires and the joystick fires again after a pause.
        Run("Joystick1Button2", "", "Joystick1Button2", "");
        Assert.Single(All("Shot White(Clone)"));
        Run("W");
        Assert.Equal(2, All("Shot White(Clone)").Count);
        Run("*10", "Joystick1Button2");
        Assert.Equal(3, All("Shot White(Clone)").Count);
    }

    [Fact]
    public void TripleShotFansOutAndRapidFireShootsUnpressed()
    {
        StartMatch();
        // A positive tripleShot makes one W give three shots at 0, 35 and 325 degrees, which is
        // plus and minus 35.
        One.tripleShot = 5;
        Run("W");
        Assert.Equal(new[] { 0f, 35f, 325f }, All("Shot White(Clone)").Select(s => (float)System.Math.Round(s.transform.rotation.eulerAngles.z)));
        One.tripleShot = 0;
        // With rapidFire set and no key pressed, shots still appear, three of them during this
        // wait.
        One.rapidFire = 0.5f;
        Run("*80");
        Assert.Equal(3, All("Shot White(Clone)").Count);
    }

    [Fact]
    public void ShotsBounceOffThePlank()
    {
        StartMatch();
        // A shot placed at x 3 and pointing down must end up pointing up and stay above y -1.5.
        var shot = Object.Instantiate(One._BulletObject, new Vector3(3, -0.5f, 0), Quaternion.Euler(0, 0, 180));
        Run("*5");
        Assert.True(shot.transform.up.y > 0.99f);
        Assert.True(shot.transform.position.y > -1.5f);
    }

    [Fact]
    public void PowerupsGiveOneOfFiveKindsAndHugeAndTinyCancel()
    {
        StartMatch("Powerup");
        // Seeding Random makes the 30 pickups repeatable, and the test needs all five kinds among
        // them.
        Random.InitState(3);
        var powerup = Find("Powerup");
        // The original stays inactive, so only the active copy made in each round can be picked
        // up.
        powerup.SetActive(false);
        var seen = new System.Collections.Generic.HashSet<int>();
        for (int i = 0; i < 30; i++)
        {
            One.rapidFire = One.tripleShot = One.hyperJets = 0;
            // Each round starts either tiny, huge or neither, cycling with i % 3.
            bool wasTiny = i % 3 == 1, wasHuge = i % 3 == 2;
            One.tinyTank = wasTiny ? 4 : 0;
            One.hugeTank = wasHuge ? 4 : 0;
            var copy = Object.Instantiate(powerup, One.transform.position, Quaternion.identity);
            copy.SetActive(true);
            AudioSource.PlayedAtPoint.Clear();
            Run("");
            Assert.True(copy == null);
            // The kind is read from the single clip played at a point: its name's second word
            // minus one, so "3" gives kind 2.
            int kind = int.Parse(AudioSource.PlayedAtPoint.Single().name.Split(' ')[1]) - 1;
            seen.Add(kind);
            // Huge on a tiny tank (or tiny on a huge one) clears both instead of starting a timer.
            bool huge = kind == 1 ? !wasTiny : wasHuge && kind != 2, tiny = kind == 2 ? !wasHuge : wasTiny && kind != 1;
            // Timers by kind: 0 rapidFire 1.5, 1 huge 4, 2 tiny 4, 3 tripleShot 6, 4 hyperJets 10.
            // For example, kind 1 on a tiny tank leaves both huge and tiny at 0.
            float[] expected = { kind == 0 ? 1.5f : 0, huge ? 4 : 0, tiny ? 4 : 0, kind == 3 ? 6 : 0, kind == 4 ? 10 : 0 };
            float[] actual = { One.rapidFire, One.hugeTank, One.tinyTank, One.tripleShot, One.hyperJets };
            // Each positive timer is compared after adding 0.02 and rounding to two places, so
            // 3.98 reads as 4.
            Assert.Equal(expected, actual.Select(a => a > 0 ? a + 0.02f : 0).Select(a => (float)System.Math.Round(a, 2)));
        }
        Assert.Equal(5, seen.Count);
        One.rapidFire = One.hugeTank = One.tripleShot = One.hyperJets = 3;
        // An enemy hit must zero all five timers and set the scale back to 1.
        GameManager.instance.OnPlayerHit(One, HitSource.Enemy);
        Assert.Equal(new float[5], new[] { One.rapidFire, One.hugeTank, One.tinyTank, One.tripleShot, One.hyperJets });
        Assert.Equal(1, One.scale);
    }
}
