/*
 * Drives the boss fight frame by frame. Setup builds a camera target, an optional player and a
 * boss, and each test then calls Attack and GameTest's Step. NextPrompt and Close open and settle
 * one quick-time prompt at a time, checking the slowed time scale and the HUD arrow. Round chains
 * three answered prompts with the closing counter prompt. The tests read the boss's position
 * against the target, its animator state, its child effects, the player's life and the camera
 * state.
 */
using UnityEngine;
using Xunit;

// The boss fight as BossGecko runs it: a boss, a player and a camera made here, frames stepped.
public class BossFightTests : GameTest
{
    /// <summary>
    /// Indexed by a prompt's QTE.Types value: the boss attacks from the mirrored side, so a prompt
    /// read as index 0 (qte_up) expects attack_down and the role_gekoattack_down effect.
    /// </summary>
    private static readonly string[] Mirror = { "down", "up", "right", "left" };
    /// <summary>
    /// NextPrompt casts a sprite's index in this array to QTE.Types, so this order has to match the
    /// enum's first four values.
    /// </summary>
    private static readonly string[] Arrows = { "qte_up", "qte_down", "qte_left", "qte_right" };
    private Transform target;
    private Player player;
    private CameraController cam;
    private BossGecko boss;
    private Animator anim;

    private void Setup(bool withPlayer = true)
    {
        // Fixes the seed so whatever the fight draws from Random repeats from run to run.
        Random.seed = 7;
        target = new GameObject("Target").transform;
        // Only z is followed: AssertAt expects the boss's x at 0 whatever this x is.
        target.position = new Vector3(3, 0, 100);
        if (withPlayer)
        {
            player = new GameObject("Player").AddComponent<Player>();
            Child<Animator>(player.transform);
        }
        cam = new GameObject("Camera").AddComponent<CameraController>();
        cam.targetTransform = target;
        GameObject go = new GameObject("Boss");
        // The boss stays inactive while BossGecko, cachedTr and the Animator child are added, and
        // is activated only once all three are in place.
        go.SetActive(false);
        boss = go.AddComponent<BossGecko>();
        boss.cachedTr = go.transform;
        anim = Child<Animator>(go.transform);
        go.SetActive(true);
    }

    private static T Child<T>(Transform parent) where T : Component
    {
        T c = new GameObject("Model").AddComponent<T>();
        c.transform.parent = parent;
        return c;
    }

    private static bool Playing(Animator a, string state)
    {
        return a.GetCurrentAnimatorStateInfo(0).IsName(state);
    }

    private void AssertAt(float spacing)
    {
        Assert.Equal(0f, boss.transform.position.x);
        // Worked: target z 100 with spacing -25 puts the boss at z 75, compared to three decimal
        // places.
        Assert.Equal(target.position.z + spacing, boss.transform.position.z, 3);
    }

    private bool HasEffect(string name)
    {
        // Only direct, active children count, so an effect that was made but switched off reads as
        // absent.
        for (int i = 0; i < boss.transform.childCount; i++)
            if (boss.transform.GetChild(i).name == name && boss.transform.GetChild(i).gameObject.activeSelf)
                return true;
        return false;
    }

    private static string Status()
    {
        return GameObject.Find("HUDWindow/AnchorCenter/qte_status").GetComponent<UILabel>().text;
    }

    // Steps until a prompt opens; its direction is read from the HUD arrow (Max: no arrow shows).
    private QTE.Types NextPrompt()
    {
        // Capped at 300 frames so a prompt that never opens fails the assert below instead of
        // hanging.
        for (int i = 0; i < 300 && !boss.IsQTE(); i++)
            EngineLoop.Step(Frame);
        Assert.True(boss.IsQTE());
        // Every open prompt slows the game to a tenth of normal speed.
        Assert.Equal(0.1f, Time.timeScale);
        GameObject arrow = GameObject.Find("HUDWindow/AnchorCenter/qte");
        // No arrow node means the counter prompt, reported as Max, and the boss skips directional
        // input exactly in that case.
        QTE.Types type = arrow == null ? QTE.Types.Max : (QTE.Types)System.Array.IndexOf(Arrows, arrow.GetComponent<UISprite>().spriteName);
        Assert.Equal(type == QTE.Types.Max, boss.IsSkipInput());
        return type;
    }

    // Answers the open prompt (null: lets it run out) and steps until it closes.
    private void Close(QTE.Types? answer)
    {
        if (answer.HasValue)
            boss.SetQTE(answer.Value);
        for (int i = 0; i < 300 && boss.IsQTE(); i++)
            EngineLoop.Step(Frame);
        Assert.False(boss.IsQTE());
        // Closing a prompt, answered or not, puts the time scale back to 1.
        Assert.Equal(1f, Time.timeScale);
    }

    // A round: three prompts answered right, then the counter answered or missed.
    private void Round(bool counter)
    {
        boss.Attack();
        for (int i = 0; i < 3; i++)
            Close(NextPrompt());
        // After three directional prompts the fourth shows no arrow, and the player is already in
        // its attack animation.
        Assert.Equal(QTE.Types.Max, NextPrompt());
        Assert.True(Playing(player.GetComponentInChildren<Animator>(), "attack"));
        // Max lands the counter; null lets it time out, which counts as a miss.
        Close(counter ? QTE.Types.Max : (QTE.Types?)null);
    }

    [Fact]
    public void BossBacksOffRunsThenClosesInWithThreeMirroredPrompts()
    {
        Setup();
        // One second lets the boss settle at the target's z minus 25 and start running.
        Step(1f);
        AssertAt(-25);
        Assert.True(Playing(anim, "run"));
        target.position = new Vector3(-4, 0, 180);
        // One frame after the target jumps from z 100 to 180 the boss is already at z 155, still
        // at x 0.
        Step(Frame);
        AssertAt(-25);
        Assert.False(boss.IsSkipInput());
        boss.Attack();
        // 0.55 s after Attack the boss has closed to 10 units and the camera is in its BossAttack
        // state.
        Step(0.55f);
        AssertAt(-10);
        Assert.Equal("BossAttack", cam.state);
        for (int i = 0; i < 3; i++)
        {
            QTE.Types type = NextPrompt();
            Assert.True(Playing(anim, "attack_" + Mirror[(int)type]));
            Assert.True(HasEffect("role_gekoattack_" + Mirror[(int)type]));
            // Prompt 0 is answered correctly, prompt 1 with the next direction (index 2 gives 3,
            // index 3 gives 0), prompt 2 not at all.
            Close(i == 0 ? type : i == 1 ? (QTE.Types)(((int)type + 1) % 4) : (QTE.Types?)null);
            // Each wrong or missing answer costs 200 life: 1000, then 800, then 600.
            Assert.Equal(i == 0 ? 1000 : 1000 - 200 * i, player.life);
            // The HUD status shows the first text only after the right answer and the second after
            // both failures.
            Assert.Equal(i == 0 ? "成功" : "失败", Status());
            Assert.True(boss.IsSkipInput());
        }
        // After the prompts end the boss still holds its closer spacing.
        AssertAt(-10);
    }

    [Fact]
    public void ThreeCountersHurtAndKillTheBossAndAMissSendsItBack()
    {
        Setup();
        Step(1f);
        Round(false);
        Step(Frame);
        // One frame after a missed counter the boss plays miss with its health untouched.
        Assert.True(Playing(anim, "miss"));
        Assert.Equal(1f, boss.hpPercent);
        // Two seconds later it has run back to the 25-unit spacing and the camera has left
        // BossAttack.
        Step(2f);
        Assert.True(Playing(anim, "run"));
        AssertAt(-25);
        Assert.Null(cam.state);
        for (int round = 1; round <= 3; round++)
        {
            string voice = round < 3 ? "Sound: b_shibai" : "Sound: b_jifei";
            // Clearing the log limits the sound checks to this round.
            Log.GetStringBuilder().Clear();
            Round(true);
            // Each landed counter takes 0.35: 0.65, 0.30, then -0.05, the round that ends in die.
            Assert.Equal(1f - 0.35f * round, boss.hpPercent, 3);
            Assert.Contains("Sound: b_shouji", Log.ToString());
            // The voice line comes between 0.4 and 0.6 s after the counter: absent at 0.4, logged
            // by 0.6, while the hit sound is already there.
            Step(0.4f);
            Assert.True(Playing(anim, round < 3 ? "hurt" : "die"));
            Assert.Equal("BossAttack", cam.state);
            Assert.DoesNotContain(voice, Log.ToString());
            Step(0.2f);
            Assert.Contains(voice, Log.ToString());
            // By 2.1 s the fight has reset to running, except on the last round, where die holds.
            Step(1.5f);
            Assert.True(Playing(anim, round < 3 ? "run" : "die"));
            Assert.Null(cam.state);
            if (round < 3)
                AssertAt(-25);
        }
        Assert.True(boss.isDead && boss.isEnd);
        Vector3 at = boss.transform.position;
        // After death the boss no longer follows a moved target.
        target.position = new Vector3(0, 0, 400);
        Step(Frame);
        Assert.Equal(at, boss.transform.position);
    }

    [Fact]
    public void ADeadPlayerIdlesTheBossUntilItLives()
    {
        Setup();
        // 200 life is exactly one missed prompt, so the next miss leaves the player dead.
        player.life = 200;
        Step(1f);
        boss.Attack();
        NextPrompt();
        Close(null);
        Assert.True(player.isDead);
        // While the player is dead the boss idles and opens no prompt.
        Step(1f);
        Assert.True(Playing(anim, "idle"));
        Assert.False(boss.IsQTE());
        // Restoring life is enough to resume; no call to the boss is needed.
        player.life = 500;
        Step(1f);
        Assert.True(Playing(anim, "run"));
        AssertAt(-25);
        Assert.Null(cam.state);
        player.life = 0;
        // Life 0 counts as dead again: within two frames the boss idles.
        Step(Frame * 2);
        Assert.True(Playing(anim, "idle"));
    }

    [Fact]
    public void WithoutAPlayerTheBossDoesNothing()
    {
        Setup(false);
        // Without a player nothing moves: the boss stays at the origin, never runs, and Attack
        // opens no prompt.
        Step(1f);
        Assert.Equal(Vector3.zero, boss.transform.position);
        Assert.False(Playing(anim, "run"));
        boss.Attack();
        Step(1f);
        Assert.False(boss.IsQTE());
        Assert.Null(cam.state);
    }
}
