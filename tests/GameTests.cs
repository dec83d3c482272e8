// Drives the example's scenes with typed commands, as a player at the start program would.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Host and singletons such as PlayerMove.s_Player and GameManager.s_Instance are static, so
    /// every test shares them; this is why the assembly attribute turns off parallel runs. Scene 1
    /// is the game, scene 0 the menu, scenes 2 to 5 the shader examples.
    /// </summary>
    static void Start(int scene) => Host.Start(Scenes.Build, scene);
    /// <summary>
    /// Feeds each command line to Program.Do and joins the text each one returns, so a test can
    /// search what a step printed, such as a score text line.
    /// </summary>
    static string Do(params string[] lines) => string.Concat(lines.Select(Program.Do));
    static T[] All<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();
    static Transform Player => PlayerMove.s_Player.transform;

    [Fact]
    public void AfterTheIntroThreeFridgesOpenNeverBothOfAPairEachWithItsBodyOnTheBedAndItsDoorSwung()
    {
        Start(1);
        // The fridge manager is turned round before any fridge opens, so the door check below
        // passes only if the swing is measured against each fridge's own rotation rather than the
        // world axes.
        All<FridgeManager>()[0].transform.rotation = Quaternion.Euler(0, 180, 0);
        Do("run 240");
        var fridges = All<FridgeManager>()[0].m_Fridge;
        // The twelve fridges pair up by index / 2. Three open fridges with three distinct pair
        // numbers means no pair has both open: open {1, 4, 10} gives pairs {0, 2, 5}.
        var open = Enumerable.Range(0, 12).Where(i => fridges[i].GetComponent<Fridge>().m_Open).ToList();
        Assert.Equal(3, open.Count);
        Assert.Equal(3, open.Select(i => i / 2).Distinct().Count());
        foreach (int i in open)
        {
            // The body sits under the fridge's third child, as that child's first child. The
            // body's sixth child must be the torso.
            var body = fridges[i].transform.GetChild(2).GetChild(0).GetComponent<BodyManager>();
            Assert.Equal(MemberObject.MemberType.Torso, body.transform.GetChild(5).GetComponent<MemberManager>().m_MemberType.m_Memberchoice);
            // The door, the fridge's first child, must face the fridge's own right vector to two
            // decimals: a quarter turn from the fridge's forward.
            Assert.Equal(0f, Vector3.Distance(fridges[i].transform.GetChild(0).forward, fridges[i].transform.rotation * Vector3.right), 2);
        }
        // There is exactly one body in the scene for each open fridge.
        Assert.Equal(3, All<BodyManager>().Length);
    }

    /// <summary>
    /// Returns how far the player moved along x in one step. With Horizontal at 1 the player walks
    /// toward +x.
    /// </summary>
    static float Step()
    {
        float x = Player.position.x;
        Do("run 1");
        return Player.position.x - x;
    }

    [Fact]
    public void AxesMoveAndTurnThePlayerAndFire1DashesOnlyAfterTheCooldown()
    {
        Start(1);
        // The intro ends after 151 steps (see the countdown test), so 160 steps clear it. The 60
        // walking steps then reach steady speed.
        Do("run 160", "axis Horizontal 1", "run 60");
        // A normal step moves 0.1. A dash step moves 0.7.
        Assert.Equal(0.1f, Step(), 3);
        Assert.Equal(1f, Player.forward.x, 3);
        var animator = Player.GetComponent<Animator>();
        Assert.True(animator.Bools["Run"] && !animator.Bools["Idle"]);
        Do("press Fire1", "run 1", "release Fire1");
        Assert.Equal(0.7f, Step(), 3);
        Do("run 25");
        // 25 steps later the dash is over and the speed is back to 0.1.
        Assert.Equal(0.1f, Step(), 3);
        Do("press Fire1", "run 2", "release Fire1");
        // A second press inside the cooldown has no effect.
        Assert.Equal(0.1f, Step(), 3);
        Do("run 80", "press Fire1", "run 2", "release Fire1");
        // After 80 more steps the cooldown has run out, and Fire1 dashes again.
        Assert.Equal(0.7f, Step(), 3);
        Do("axis Horizontal 0", "run 2");
        Assert.True(!animator.Bools["Run"] && animator.Bools["Idle"]);
    }

    [Fact]
    public void TwoMembersOfEachLimbFallToTheGroundAndADestroyedOneIsRespawned()
    {
        Start(1);
        // 260 steps: the intro, then time for the members to spawn and fall.
        Do("run 160", "run 100");
        var spawner = All<MemberSpawner>()[0];
        var lists = new[] { spawner.m_Heads, spawner.m_LeftArms, spawner.m_RightArms, spawner.m_LeftLegs, spawner.m_RightLegs };
        Assert.All(lists, list => Assert.Equal(2, list.Count));
        // Loose members, those without a parent, rest on the physics stub's ground plane y = 0.
        Assert.All(All<MemberManager>().Where(m => !m.transform.parent), m => Assert.Equal(0f, m.transform.position.y));
        // A destroyed leg stays in the list as an entry that compares false. Within three steps
        // the spawner brings back two live legs, and the loose count is again ten: five lists of
        // two.
        UnityEngine.Object.Destroy(spawner.m_LeftLegs[0].gameObject);
        Do("run 3");
        Assert.Equal(2, spawner.m_LeftLegs.Count(t => t));
        Assert.Equal(10, All<MemberManager>().Count(m => !m.transform.parent));
    }

    /// <summary>Puts the member beside the player, who takes it with Fire2 and lets go.</summary>
    static void TakeAndRelease(Transform member)
    {
        // One unit to the side puts the member within reach.
        member.position = Player.position + new Vector3(1, 0, 0);
        Do("press Fire2", "run 2", "release Fire2", "run 1");
    }

    [Fact]
    public void Fire2TakesTheNearestLooseMemberAndReleaseDropsIt()
    {
        Start(1);
        Do("run 200");
        // Moved to z = -20, away from every member, so Fire2 finds nothing and the player is not
        // busy.
        Player.position = new Vector3(0, 0, -20);
        Do("press Fire2", "run 2");
        Assert.False(PlayerMove.s_Player.m_Busy);
        var member = All<MemberSpawner>()[0].m_Heads[0];
        member.position = new Vector3(1.5f, 0, -20);
        // The member is now 1.5 units away. A new press after releasing takes it.
        Do("release Fire2", "run 1", "press Fire2", "run 2");
        Assert.Equal(Player, member.parent);
        Assert.Equal(RigidbodyConstraints.FreezeAll, member.GetComponent<Rigidbody>().constraints);
        // A held member rides at height 2.2 with its rigidbody frozen.
        Assert.Equal(2.2f, member.position.y, 3);
        Do("release Fire2", "run 2");
        Assert.Null(member.parent);
        Do("run 40");
        // Once let go, the member falls back to y = 0 within 40 steps.
        Assert.Equal(0f, member.position.y);
    }

    /// <summary>After the intro and the beds' slide out, the player stands by the first body; the loose members lie out of reach.</summary>
    static BodyManager AtBody()
    {
        Start(1);
        Do("run 310");
        foreach (var member in All<MemberManager>().Where(m => !m.transform.parent))
        {
            member.transform.position = new Vector3(-30, 0, 0);
        }
        var body = All<BodyManager>()[0];
        // The player stands at the body's x and z, on the ground.
        Player.position = new Vector3(body.transform.position.x, 0, body.transform.position.z);
        return body;
    }

    [Fact]
    public void ReleasingNearABodyPutsTheMemberInItsFreeSlotAndATakenSlotLeavesItWithThePlayer()
    {
        var body = AtBody();
        var spawner = All<MemberSpawner>()[0];
        var head = spawner.m_Heads[0];
        TakeAndRelease(head);
        Assert.Equal(body.m_HeadPos, head.parent);
        Assert.True(body.m_Head.m_InBody);
        Assert.Contains(body.m_Head, body.m_BodyList);
        // The next step prints the score text at 10.
        Assert.Contains("ScoreText (0.00, 0.00, 0.00) text \"10\"", Do("run 1"));
        Assert.Single(Host.Objects, o => o.name == "10PointsVFX(Clone)");
        Do("run 100");
        // The point effect is spawned once and is gone within 100 steps.
        Assert.DoesNotContain(Host.Objects, o => o.name == "10PointsVFX(Clone)");

        var second = spawner.m_Heads[1];
        second.position = Player.position + new Vector3(1, 0, 0);
        // The body's head slot is taken, so the second head stays with the player, the first stays
        // in the body and the score is unchanged.
        Do("press Fire2", "run 2", "release Fire2", "run 1");
        Assert.Equal(Player, second.parent);
        Assert.Equal(head, body.m_Head.transform);
        Assert.Equal(10, GameManager.s_Instance.m_Score);
    }

    [Fact]
    public void Fire2NearAFullBodyGivesTheBonusOnceAndClosesItsFridge()
    {
        var body = AtBody();
        var spawner = All<MemberSpawner>()[0];
        // One of each limb goes into the body. With its torso already there, this makes the body
        // full.
        foreach (var list in new[] { spawner.m_Heads, spawner.m_LeftArms, spawner.m_RightArms, spawner.m_LeftLegs, spawner.m_RightLegs })
        {
            TakeAndRelease(list[0]);
            Do("run 1");
        }
        Assert.Equal(BodyManager.c_BodyType.Full, body.m_BodyState);
        // Two Fire2 presses near the full body. A score of 100 is five members at 10 each plus one
        // bonus of 50, so the second press adds nothing.
        Do("press Fire2", "run 1", "release Fire2", "run 1", "press Fire2", "run 1", "release Fire2");
        Assert.Equal(100, GameManager.s_Instance.m_Score);
        Assert.Single(Host.Objects, o => o.name == "50PointsVFX(Clone)");
        var fridge = body.m_FridgeScript.transform;
        // The door still faces -z right after the bonus.
        Assert.Equal(-1f, fridge.GetChild(0).forward.z, 2);
        Do("run 76");
        // After 76 steps the bed (third child) is back at local x 0 while the door is still open.
        // After 76 more the door faces +x.
        Assert.Equal(0f, fridge.GetChild(2).localPosition.x, 2);
        Assert.Equal(-1f, fridge.GetChild(0).forward.z, 2);
        Do("run 76");
        Assert.Equal(1f, fridge.GetChild(0).forward.x, 2);
    }

    [Fact]
    public void TheCameraFollowsThePlayerAtItsOffset()
    {
        Start(1);
        // The player walks diagonally for 100 steps, then stands still 100 steps so the camera can
        // settle.
        Do("run 160", "axis Horizontal 1", "axis Vertical -1", "run 100", "axis Horizontal 0", "axis Vertical 0", "run 100");
        var camera = All<CameraManager>()[0];
        Assert.Equal(0f, Vector3.Distance(camera.transform.position, Player.position + camera.m_CamOffset), 2);
    }

    /// <summary>A head is put in a body, then the game runs until a rat has taken it.</summary>
    static Transform StolenHead(out BodyManager body)
    {
        body = AtBody();
        var head = All<MemberSpawner>()[0].m_Heads[0];
        TakeAndRelease(head);
        // The player is moved away from the body so the rat can reach it without being caught. The
        // loop gives up after 1000 steps.
        Player.position = new Vector3(0, 0, -20);
        for (int i = 0; i < 1000 && !head.parent.GetComponent<RatBehaviour>(); i++)
        {
            Do("run 1");
        }
        return head;
    }

    [Fact]
    public void ARatStealsAMemberFromABodyCarriesItHomeAndVanishesWithIt()
    {
        var head = StolenHead(out var body);
        var rat = head.parent.GetComponent<RatBehaviour>();
        Assert.True(rat.m_Carry);
        Assert.Null(body.m_Head);
        Assert.Empty(body.m_BodyList);
        // The rat carries the head one unit above itself.
        Assert.Equal(1f, head.localPosition.y);
        for (int i = 0; i < 1000 && head; i++)
        {
            Do("run 1");
        }
        // Run until the head is destroyed. The rat goes with it, and after two more steps the
        // spawner has two live heads again.
        Assert.False(head || rat);
        Do("run 2");
        Assert.Equal(2, All<MemberSpawner>()[0].m_Heads.Count(t => t));
    }

    [Fact]
    public void ARatThatTouchesThePlayerDiesWithWhatItCarriesForFivePoints()
    {
        var head = StolenHead(out _);
        // Putting the player on the rat makes them touch at the next physics step.
        Player.position = head.parent.position;
        Do("run 1");
        // 15 is 10 for placing the head plus 5 for the rat.
        Assert.Equal(15, GameManager.s_Instance.m_Score);
        Assert.False(head || All<RatBehaviour>().Any());
        Assert.Single(Host.Objects, o => o.name == "DieVFX(Clone)");
        Do("run 50");
        Assert.DoesNotContain(Host.Objects, o => o.name == "DieVFX(Clone)");
    }

    [Fact]
    public void MenuButtonsSwapThePanelsRestartLoadsTheGameAndQuitEnds()
    {
        Start(0);
        var menu = All<GameManager>()[0];
        Do("run 1", "click CommandMenu");
        Assert.True(!menu.m_MainMenu.activeInHierarchy && menu.m_CommandesMenu.activeInHierarchy);
        Do("click MainMenu");
        Assert.True(menu.m_MainMenu.activeInHierarchy && !menu.m_CommandesMenu.activeInHierarchy);
        Do("click Restart", "run 1");
        Assert.Single(All<PlayerMove>());
        // Quit prints "quit" and sets the host's quitting flag.
        Assert.Equal("quit\n", Do("click Quit"));
        Assert.True(Host.Quitting);
    }

    [Fact]
    public void TheIntroCountsDownFrozenThenTheRoundRunsToTheEndPanel()
    {
        Start(1);
        var gm = All<GameManager>()[0];
        var member = All<MemberSpawner>()[0];
        // The intro shows 3, 2 and 1 at 50-step intervals while time is frozen: timeScale is 0 and
        // Time.time does not move.
        Assert.Contains("Three (0.00, 0.00, 0.00) text \"3\"", Do("run 1"));
        Assert.Contains("Two (0.00, 0.00, 0.00) text \"2\"", Do("run 50"));
        Assert.Contains("One (0.00, 0.00, 0.00) text \"1\"", Do("run 50"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, Time.time);
        Do("run 50");
        // After 151 steps time runs and the last intro text is off.
        Assert.True(Time.timeScale == 1 && !gm.m_One.enabled);
        // 50 steps later the round countdown reads 59.
        Assert.Contains("CountDown (0.00, 0.00, 0.00) in CountDownobj text \"59\"", Do("run 50"));
        Do("run 2900");
        Assert.True(gm.m_CountDownobj.activeInHierarchy);
        Do("run 100");
        // After 3050 steps in all the countdown is over: its panel gives way to the end score and
        // time stops again.
        Assert.True(!gm.m_CountDownobj.activeInHierarchy && gm.m_EndScore.activeInHierarchy);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void WithoutTheIntroTextsTheGameStaysPaused()
    {
        Start(1);
        // With one intro text missing, the intro never finishes, so time stays stopped.
        All<GameManager>()[0].m_Two = null;
        Do("run 200");
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void RestartGivesAFreshRound()
    {
        Start(1);
        Do("run 160");
        var old = PlayerMove.s_Player;
        // Adding 20 first proves that the restart resets the score.
        GameManager.s_Instance.AddScore(20);
        Do("click Restart", "run 2");
        Assert.False(old);
        Assert.Equal(0, GameManager.s_Instance.m_Score);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(GameManager.s_Instance.m_Three.enabled);
        // Thirteen Fridge-named objects rule out a second set left over from the old round.
        Assert.Equal(13, Host.Objects.Count(o => o.name.StartsWith("Fridge")));
    }

    [Fact]
    public void ABallShotAtTheShieldMarksTheHitInItsOwnMaterialThenFades()
    {
        Start(2);
        var shield = All<ValraTix.ForceShieldImpactDetection>()[0];
        var values = shield.GetComponent<Renderer>().material.Values;
        // The mouse is at the centre of the camera stub's 1920 by 1080 screen, so the ball flies
        // straight ahead.
        Do("mouse 960 540", "press Fire1", "run 1", "release Fire1", "run 14");
        // 15 steps after the shot there is no hit yet. The 16th step hits.
        Assert.False(values.ContainsKey("_HitTime"));
        Do("run 1");
        var hit = (Vector4)values["_HitPosition"];
        // The hit lies 1.75 to 2.25 units from the shield's centre, on its lower front side (z <
        // -1.5, y < 0).
        Assert.InRange(new Vector3(hit.x, hit.y, hit.z).magnitude, 1.75f, 2.25f);
        Assert.True(hit.z < -1.5f && hit.y < 0);
        // The value falls by 20 a step: 480, then 280 after ten steps, and it rests at 0 once 24
        // steps have passed.
        Assert.Equal(480f, values["_HitTime"]);
        Do("run 10");
        Assert.Equal(280f, values["_HitTime"]);
        Do("run 20");
        Assert.Equal(0f, values["_HitTime"]);
    }

    [Fact]
    public void ABallAimedAwayMissesAndIsGoneAfterFiveSeconds()
    {
        Start(2);
        var shield = All<ValraTix.ForceShieldImpactDetection>()[0];
        // Aimed from the screen corner, the ball misses. It still exists 248 steps after the shot
        // and is gone by 253.
        Do("mouse 0 0", "press Fire1", "run 1", "release Fire1", "run 247");
        Assert.Single(All<ValraTix.ForceShieldDestroyBall>());
        Do("run 5");
        Assert.Empty(All<ValraTix.ForceShieldDestroyBall>());
        Assert.False(shield.GetComponent<Renderer>().material.Values.ContainsKey("_HitTime"));
    }

    [Fact]
    public void ThePostProcessCameraBlitsThroughItsMaterialAndTurnsOffWithoutOne()
    {
        Start(3);
        Assert.EndsWith("blit: camera image -> screen through PostProcess\n", Do("run 2"));
        Start(3);
        var post = All<PostProcessExample>()[0];
        // With no material the camera prints no blit and disables itself.
        post.PostProcessMat = null;
        Assert.DoesNotContain("blit", Do("run 2"));
        Assert.False(post.enabled);
    }

    [Fact]
    public void GpuInstancingMakesAThousandInstancesEachWithItsOwnColour()
    {
        Start(4);
        Do("run 1");
        var cubes = All<MeshRenderer>();
        Assert.Equal(1000, cubes.Length);
        Assert.True(cubes[0].sharedMaterial.enableInstancing);
        Assert.All(cubes, c => Assert.True(MathF.Abs(c.transform.position.x) <= 4 && MathF.Abs(c.transform.position.z) <= 4
            && c.transform.position.y >= 0 && c.transform.position.y <= 8));
        // More than 990 distinct colours among 1000 cubes allows only a few repeats among random
        // colours.
        Assert.True(cubes.Select(c => c.Block["_Color"]).Distinct().Count() > 990);
    }

    [Fact]
    public void TheSpriteMaskPutsTheSpritesInnerUVsOnTheSharedMaterial()
    {
        Start(5);
        Do("run 1");
        var uvs = (Vector4)All<SpriteRenderer>()[0].sharedMaterial.Values["_CustomUVS"];
        // Each inner UV is the sprite's rect less its border, in pixels over 256.
        Assert.Equal((72 / 256f, 48 / 256f, 168 / 256f, 124 / 256f), (uvs.x, uvs.y, uvs.z, uvs.w));
    }
}
