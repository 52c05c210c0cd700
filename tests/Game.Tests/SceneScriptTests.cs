/*
 * Runs single components on bare GameObjects by stepping frames, then checks what each leaves
 * behind. The checks cover splash fades and scene loads, the FPS label, delayed destruction,
 * billboard rotation, render queue, effect switching, surviving a level load, and a sound on an
 * animation event. Fields are set before the first Step so the components start with them.
 * Destroyed Unity objects compare false, which is what checks on bare objects rely on.
 */
using UnityEngine;
using Xunit;

public class SceneScriptTests : GameTest
{
    [Fact]
    public void SplashScreenFadesInHoldsFadesOutAndLoadsOnce()
    {
        GameObject go = new GameObject("Splash");
        SplashScreen splash = go.AddComponent<SplashScreen>();
        splash.showSplash = true;
        // A rate of 2 makes each fade take half a second, and waitTime 1 holds the full sprite for
        // one second.
        splash.fadeSpeed = 2f;
        splash.waitTime = 1f;
        splash.sceneWaitLoad = "main";
        splash.splashSprite = new Sprite();
        // The first frame creates the SplashSprite child.
        Step(Frame);
        Material material = go.transform.Find("SplashSprite").GetComponent<SpriteRenderer>().sharedMaterial;
        Step(0.25f);
        // At 0.25 s, fading in at 2 per second puts alpha near 0.5.
        Assert.InRange(material.color.a, 0.4f, 0.7f);
        Step(1f);
        // At 1.25 s the fade-in has ended and the hold keeps alpha at 1.
        Assert.Equal(1f, material.color.a);
        Step(0.5f);
        // At 1.75 s the fade-out is partway done, and the scene must not be loaded yet.
        Assert.InRange(material.color.a, 0.01f, 0.99f);
        Assert.Null(Application.loadedLevelName == "main" ? "loaded early" : null);
        Step(0.5f);
        // By 2.25 s the fade-out has ended and main is loaded.
        Assert.Equal("main", Application.loadedLevelName);
        GameObject probe = new GameObject("probe");
        Step(1f);
        // A new object surviving one more second shows that main was not loaded a second time.
        Assert.True(probe);
    }

    [Fact]
    public void SplashScreenWaitsForAKeyAndShowsTheSecondSpriteOnce()
    {
        GameObject go = new GameObject("Splash");
        // Keeping the splash across the load lets the sprite be checked after the scene changes.
        Object.DontDestroyOnLoad(go);
        SplashScreen splash = go.AddComponent<SplashScreen>();
        splash.showSplash = true;
        splash.fadeSpeed = 4f;
        splash.waitForInput = true;
        splash.sceneWaitLoad = "second";
        splash.splashSprite = new Sprite();
        splash.secondSprite = new Sprite();
        // At rate 4 the fade-in takes a quarter second; after three seconds alpha is still 1
        // because waitForInput holds until a key.
        Step(3f);
        SpriteRenderer sprite = go.transform.Find("SplashSprite").GetComponent<SpriteRenderer>();
        Assert.Equal(1f, sprite.sharedMaterial.color.a);
        Input.anyKey = true;
        // The key is held for one frame only.
        Step(Frame);
        Input.anyKey = false;
        Step(1f);
        Assert.Same(splash.secondSprite, sprite.sprite);
        Assert.Equal(1f, sprite.sharedMaterial.color.a);
        // The first key swaps in the second sprite at full alpha instead of loading.
        Assert.NotEqual("second", Application.loadedLevelName);
        Input.anyKey = true;
        Step(1f);
        Input.anyKey = false;
        // A second key fades out and loads the scene, and the sprite stays the second one.
        Assert.Equal("second", Application.loadedLevelName);
        Assert.Same(splash.secondSprite, sprite.sprite);
        Object.Destroy(go);
    }

    [Fact]
    public void FpsShowsFrameTimeAndRateAndHides()
    {
        GameObject go = new GameObject("FPS");
        go.SetActive(false);
        FPS fps = go.AddComponent<FPS>();
        fps.InfoLabel = go.AddComponent<UILabel>();
        go.SetActive(true);
        // After 1.1 s of 1/30 s frames, the label reads about 33.3 ms and 30 FPS.
        Step(1.1f);
        Assert.Same(fps, FPS.Instance);
        Assert.Matches(@"^3\d\.\dms (29|30|31)\.\d\dFPS$", fps.InfoLabel.text);
        FPS.Instance.Show(false);
        Assert.False(fps.InfoLabel.enabled);
        // Show(false) disables both the label and the component.
        Assert.False(fps.enabled);
    }

    [Fact]
    public void AutoDestroyRemovesTheObjectAfterItsDelay()
    {
        GameObject go = new GameObject("Effect");
        go.AddComponent<AutoDestroy>().delayTime = 1f;
        Step(0.9f);
        // At 0.9 s the one-second delay has not run out.
        Assert.True(go);
        Step(0.2f);
        // By about 1.1 s the object is destroyed.
        Assert.False(go);
    }

    [Fact]
    public void BillboardTurnsWithTheMainCamera()
    {
        GameObject go = new GameObject("Billboard");
        Quaternion start = new Quaternion(0f, 0.6f, 0f, 0.8f);
        go.transform.localRotation = start;
        go.AddComponent<Billboard>();
        Step(Frame);
        // Without a main camera, the object keeps its own rotation.
        Assert.Equal(start, go.transform.rotation);
        GameObject cam = new GameObject("Camera");
        cam.AddComponent<Camera>();
        Quaternion turn = new Quaternion(0.6f, 0f, 0f, 0.8f);
        cam.transform.rotation = turn;
        Step(Frame);
        // With the camera turned, the object ends at the camera's rotation times its start
        // rotation.
        Assert.Equal(turn * start, go.transform.rotation);
    }

    [Fact]
    public void UIEffectQueueFollowsTheWidgetDrawCall()
    {
        GameObject panel = new GameObject("Panel");
        panel.AddComponent<UIPanel>().depth = 5;
        GameObject go = new GameObject("Effect");
        go.transform.parent = panel.transform;
        go.AddComponent<UISprite>();
        go.AddComponent<Renderer>();
        UIEffectQueue queue = go.AddComponent<UIEffectQueue>();
        queue.rendererOffset = 2;
        queue.runOnce = true;
        Step(Frame);
        // The material queue follows the widget's draw call with rendererOffset 2, giving 3007
        // here, and runOnce then disables the component.
        Assert.Equal(3007, go.GetComponent<Renderer>().sharedMaterial.renderQueue);
        Assert.False(queue.enabled);
    }

    [Fact]
    public void CityPlayerEffectShowsOneEffectAndRestartsItsParticles()
    {
        GameObject go = new GameObject("Player");
        go.SetActive(false);
        CityPlayerEffect effect = go.AddComponent<CityPlayerEffect>();
        for (int i = 0; i < 2; i++)
        {
            GameObject child = new GameObject("effect" + i);
            child.transform.parent = go.transform;
            new GameObject("particles").transform.parent = child.transform;
            child.transform.GetChild(0).gameObject.AddComponent<ParticleSystem>();
            effect.effects.Add(child);
        }
        // The effects start active, so the component hides both of them when the object is
        // enabled.
        go.SetActive(true);
        Assert.False(effect.effects[0].activeSelf);
        Assert.False(effect.effects[1].activeSelf);
        effect.Play(1);
        effect.Play(2);
        // Play takes a one-based index. Play(2) shows only effects[1], and Play(-1) afterwards
        // leaves that as it is.
        effect.Play(-1);
        Assert.False(effect.effects[0].activeSelf);
        Assert.True(effect.effects[1].activeSelf);
        // The shown effect's particles are restarted and playing.
        Assert.True(effect.effects[1].GetComponentInChildren<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void DontDestroyKeepsItsObjectAcrossALevelLoad()
    {
        GameObject kept = new GameObject("Kept");
        kept.AddComponent<DontDestroy>();
        GameObject plain = new GameObject("Plain");
        // Loading a level removes objects that lack DontDestroy.
        Application.LoadLevel("next");
        Step(Frame);
        Assert.True(kept);
        Assert.False(plain);
        Object.Destroy(kept);
    }

    [Fact]
    public void BossGeckoSoundPlaysTheAttackSoundOnItsAnimationEvent()
    {
        GameObject go = new GameObject("Boss");
        Animator animator = go.AddComponent<Animator>();
        // The Animator fires the Attack event during the attack_up clip.
        animator.events = "attack_up:Attack";
        go.AddComponent<BossGeckoSound>();
        animator.Play("attack_up", 0, 0f);
        Step(0.9f);
        Assert.DoesNotContain("b_gongji", Log.ToString());
        Step(0.2f);
        // Console output goes to Log, so the sound line shows up there between 0.9 s and 1.1 s
        // into the clip.
        Assert.Contains("Sound: b_gongji", Log.ToString());
    }
}
