/*
 * Tests the game's components against a simulated engine, using helpers imported from Program to
 * open scenes, lay out menus and levels, and advance time frame by frame. Each test builds its
 * scene, steps frames with Run or holds keys with Hold, then checks transforms, animation clips,
 * UI state and the shared Preferences. The constructor resets every piece of shared state first,
 * so no test depends on the ones before it.
 */
using System.Collections.Generic;
using System.Linq;
using ControlFreak2;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Xunit;
using static Program;

// The engine stand-in is one shared world, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts in an empty scene, lays out objects as the example does and runs 0.1 s frames.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so this runs before every test; clearing held
    /// keys and axes keeps input from leaking between tests, and Level 1 with UnlockLevel 0 gives a
    /// known starting progress.
    /// </summary>
    public GameTests()
    {
        Open("Test");
        CF2Input.heldKeys.Clear();
        CF2Input.axes.Clear();
        Debug.isDebugBuild = false;
        Preferences.Instance.Level = 1;
        Preferences.Instance.UnlockLevel = 0;
    }

    static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Runs one frame after the layout, so the controller is found after its first frame has run.
    /// </summary>
    static MermaidCntrols Mermaid()
    {
        LayOutGamePlay();
        Run(1);
        return Object.FindObjectOfType<MermaidCntrols>();
    }

    /// <summary>
    /// Builds a tagged object with a collider, which the trigger tests pass to OnTriggerEnter
    /// through SendMessage.
    /// </summary>
    static Collider Touching(string tag)
    {
        var other = new GameObject(tag) { tag = tag };
        return other.AddComponent<CapsuleCollider>();
    }

    /// <summary>
    /// With a one-second duration and playOnStart, the animation starts on the first frame and
    /// should finish after about ten 0.1 s frames.
    /// </summary>
    static CustomAnimation Animated(AnimationType type, float finalValue)
    {
        var animation = new GameObject("Animated").AddComponent<CustomAnimation>();
        (animation.animType, animation.finalValue, animation.duration, animation.playOnStart) = (type, finalValue, 1, true);
        return animation;
    }

    [Fact]
    public void CustomAnimationPlaysReversesAndLoops()
    {
        var animation = Animated(AnimationType.MoveY, 3);
        animation.transform.position = new Vector3(0, 1, 0);
        var ends = new List<float>();
        animation.onCompleteAction = new UnityEvent();
        animation.onCompleteAction.AddListener(() => ends.Add(animation.transform.position.y));
        // After ten frames y has moved from 1 toward 3 but has not quite arrived, so the
        // completion event fires only on the eleventh frame.
        Run(10);
        Assert.Empty(ends);
        Assert.InRange(animation.transform.position.y, 2.5f, 2.95f);
        Run(1);
        Assert.Equal(new[] { 3f }, ends);
        animation.PlayReverse();
        Run(10);
        Assert.Equal(new[] { 3f, 1f }, ends);
        // With looping on, twenty frames give two more completions, alternating between 3 and 1.
        animation.looping = true;
        animation.PlayAnimation();
        Run(20);
        Assert.Equal(new[] { 3f, 1f, 3f, 1f }, ends);
    }

    [Fact]
    public void RotationTurnsTheShortestWayAndReadsBackWithin0To360()
    {
        var animation = Animated(AnimationType.LocalRotateY, 270);
        // Going from 0 to 270 the short way is −90°, so halfway through y reads 315 rather than
        // 135.
        Run(6);
        Assert.Equal(315, animation.transform.localEulerAngles.y, 1);
        Run(5);
        // The end angle reads back as 270, not −90.
        Assert.Equal(270, animation.transform.localEulerAngles.y, 1);
    }

    [Fact]
    public void LevelSelectionOpensUnlockedButtonsAndPressLoads()
    {
        // UnlockLevel 1 opens the buttons at indices 0 and 1; the third stays locked and shows its
        // _lock child.
        Preferences.Instance.UnlockLevel = 1;
        var menu = LayOutMenu();
        Run(1);
        Assert.Equal(new[] { true, true, false }, menu.Levels.Select(b => b.interactable));
        Assert.Equal(new[] { false, false, true }, menu.Levels.Select(b => b.transform.Find("_lock").gameObject.activeSelf));
        menu.PressLevel(2);
        Assert.Equal(2, Preferences.Instance.Level);
        Assert.True(CanvasMenu.instance.btnClickSound.isPlaying);
        Run(1);
        Assert.Equal("Loading", Scene);
    }

    [Fact]
    public void DebugBuildOpensEveryButton()
    {
        Debug.isDebugBuild = true;
        var menu = LayOutMenu();
        Run(1);
        Assert.All(menu.Levels, b => Assert.True(b.interactable));
    }

    [Fact]
    public void LoadingFillsTheBarBeforeGamePlayOpens()
    {
        var bar = LayOutLoading().fillImag;
        var fills = new List<float>();
        // Capped at 100 frames so a stalled load cannot hang the test; each fill is recorded
        // before its frame runs.
        for (int i = 0; i < 100 && Scene != "GamePlay"; i++)
        {
            fills.Add(bar.fillAmount);
            Run(1);
        }
        Assert.Equal("GamePlay", Scene);
        Assert.Equal(fills.OrderBy(f => f), fills);
        Assert.Equal(1f, fills[^1]);
        // Fewer full readings than non-zero ones means at least one partial fill was seen before
        // the bar reached 1.
        Assert.True(fills.Count(f => f == 1) < fills.Count(f => f > 0));
    }

    [Fact]
    public void LevelManagerEnablesTheSavedOrTestLevel()
    {
        Preferences.Instance.Level = 2;
        var levels = LayOutGamePlay();
        Run(1);
        // Level 2 turns on only the second entry, at index 1.
        Assert.Equal(new[] { false, true, false }, levels.Levels.Select(l => l.activeSelf));

        // Reopening the scene clears the first layout before the testing-mode case.
        Open("Test");
        levels = LayOutGamePlay();
        levels.Levels[2].SetActive(false);
        (levels.isTesting, levels.TestLevel) = (true, 3);
        Run(1);
        Assert.True(levels.Levels[2].activeSelf);
        Assert.Equal(3, Preferences.Instance.Level);
    }

    [Fact]
    public void MermaidSwimsTurnsRisesAndSinks()
    {
        var mermaid = Mermaid();
        // Ten frames to reach z = 3 means 0.3 units a frame; five frames back gives the same rate.
        Hold(KeyCode.W, 10);
        Assert.Equal(3, mermaid.transform.position.z, 3);
        Assert.Same(mermaid.swimForward, mermaid.anim.clip);
        Hold(KeyCode.S, 5);
        Assert.Equal(1.5f, mermaid.transform.position.z, 3);
        Assert.Same(mermaid.swimBackWard, mermaid.anim.clip);
        Run(1);
        Assert.Same(mermaid.swimIdle, mermaid.anim.clip);

        // Nine frames to reach 90° means 10° a frame, after which W moves along x.
        Hold(KeyCode.D, 9);
        Assert.Equal(90, mermaid.transform.eulerAngles.y, 2);
        Hold(KeyCode.W, 10);
        Assert.Equal(3, mermaid.transform.position.x, 3);
        Hold(KeyCode.A, 3);
        Assert.Equal(60, mermaid.transform.eulerAngles.y, 2);
        // Six frames of Mouse X −1 and three of +1 leave a net three frames of left turn, taking
        // 60° down to 30°.
        CF2Input.axes["Mouse X"] = -1;
        Run(6);
        CF2Input.axes["Mouse X"] = 1;
        Run(3);
        Assert.Equal(30, mermaid.transform.eulerAngles.y, 2);

        Hold(KeyCode.LeftShift, 10);
        Assert.Equal(3, mermaid.transform.position.y, 3);
        Hold(KeyCode.Space, 5);
        Assert.Equal(1.5f, mermaid.transform.position.y, 3);
    }

    [Fact]
    public void MermaidAttacksSpawnCopiesWithASharedCooldown()
    {
        var mermaid = Mermaid();
        // L plays attack3 and adds an attack1 copy as a child of the mermaid.
        Hold(KeyCode.L, 1);
        Assert.Same(mermaid.attack3, mermaid.anim.clip);
        var collider = mermaid.transform.Find("attack1(Clone)").GetComponent<CapsuleCollider>();
        Assert.True(collider.gameObject.activeSelf);
        Hold(KeyCode.L, 14);
        Assert.InRange(collider.radius, 5, 7);
        // K during the shared cooldown plays castSpell but spawns no attack2.
        Hold(KeyCode.K, 14);
        Assert.Same(mermaid.castSpell, mermaid.anim.clip);
        Assert.Null(mermaid.transform.Find("attack2(Clone)"));
        Run(3);
        // Unity's == reports a destroyed object as null; the copy is gone 32 frames after it was
        // spawned.
        Assert.True(collider == null);
        Assert.Null(mermaid.transform.Find("attack1(Clone)"));

        Hold(KeyCode.K, 1);
        var spell = mermaid.transform.Find("attack2(Clone)");
        Assert.True(spell.gameObject.activeSelf);
        // The spell copy is destroyed 31 frames after it was spawned.
        Run(31);
        Assert.True(spell == null);
    }

    [Fact]
    public void TwentiethHitKillsTheMermaidAndEndsTheGame4sLater()
    {
        var mermaid = Mermaid();
        var dialogs = GameManager.instance;
        mermaid.GetHit();
        Run(11);
        // One hit leaves 0.95 of the bar, so each hit costs 0.05 and the twentieth empties it.
        Assert.Equal(0.95f, mermaid.healthImage.fillAmount, 3);
        for (int hit = 2; hit < 20; hit++)
        {
            mermaid.GetHit();
        }
        Assert.NotSame(mermaid.death, mermaid.anim.clip);
        mermaid.GetHit();
        Assert.Same(mermaid.death, mermaid.anim.clip);
        Assert.True(mermaid.rb.useGravity);
        Assert.False(dialogs.dailGamePlay.activeSelf);
        // The game-over dialog stays hidden at 3.9 s and appears by 4.1 s.
        Run(39);
        Assert.False(dialogs.dailGameOver.activeSelf);
        Run(2);
        Assert.True(dialogs.dailGameOver.activeSelf);
        Assert.Equal(0, mermaid.healthImage.fillAmount);
    }

    [Fact]
    public void GameOverHazardEndsTheGameOnlyForListedTags()
    {
        LayOutGamePlay();
        Run(1);
        var hazard = Object.FindObjectOfType<GameOver>().gameObject;
        var dialogs = GameManager.instance;
        // An Enemy tag is ignored; only Player ends the game.
        hazard.SendMessage("OnTriggerEnter", Touching("Enemy"));
        Assert.False(dialogs.dailGameOver.activeSelf);
        hazard.SendMessage("OnTriggerEnter", Touching("Player"));
        Assert.True(dialogs.dailGameOver.activeSelf);
        Assert.False(dialogs.dailGamePlay.activeSelf);
    }

    [Fact]
    public void LevelCompleteHidesTheFinishAndOpensTheNextLevel()
    {
        LayOutGamePlay();
        Run(1);
        var finish = Object.FindObjectOfType<LevelComplete>();
        var dialogs = GameManager.instance;
        // An Enemy touch leaves the finish untouched; Player hides it, shows the dialog and raises
        // UnlockLevel from 0 to 1.
        finish.gameObject.SendMessage("OnTriggerEnter", Touching("Enemy"));
        Assert.True(finish.GetComponentInParent<Animator>().enabled);
        Assert.False(dialogs.dailLevelComplete.activeSelf);
        finish.gameObject.SendMessage("OnTriggerEnter", Touching("Player"));
        Assert.False(finish.GetComponentInParent<Animator>().enabled);
        Assert.False(finish.GetComponentInParent<MeshRenderer>().enabled);
        Assert.True(dialogs.dailLevelComplete.activeSelf);
        Assert.False(dialogs.dailGamePlay.activeSelf);
        Assert.Equal(1, Preferences.Instance.UnlockLevel);
    }
}
