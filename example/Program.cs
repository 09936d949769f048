// The start: it does the engine's part. It lays out each scene's objects with the game's classes, as the
// scenes would hold them, runs frames through the engine stand-in, holds keys, reports contacts, and
// prints what a player would see.
using System.Linq;
using ControlFreak2;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using static System.Console;

public static class Program
{
    /// <summary>
    /// Walks one session: presses level 1 in the menu, waits out the loading bar, holds three keys
    /// on the mermaid, lands three hits, reaches the finish, then reopens the menu and prints its
    /// buttons again.
    /// </summary>
    static void Main()
    {
        // The scene is opened before anything is laid out, because the switch destroys every root
        // object that is not kept across loads, so objects made earlier would be lost.
        Open("Menu");
        var menu = LayOutMenu();
        // One frame lets the new behaviours run Start and Update before the buttons are printed.
        Run(1);
        WriteLine("Menu: " + Buttons(menu));
        menu.PressLevel(1);
        WriteLine($"Pressed level 1: {CanvasMenu.instance.btnClickSound.clip.name} sound playing {CanvasMenu.instance.btnClickSound.isPlaying}, saved level {Preferences.Instance.Level}");
        // This frame carries out any scene load asked for during the press before the name is
        // printed.
        Run(1);
        WriteLine("Scene: " + Scene);
        var bar = LayOutLoading().fillImag;
        // Runs frames until the scene is no longer Loading, printing the bar on frames 0, 5, 10
        // and so on.
        for (int frame = 0; Scene == "Loading"; frame++)
        {
            Run(1);
            if (frame % 5 == 0)
                WriteLine($"  loading bar {bar.fillAmount:0.00}");
        }
        WriteLine("Scene: " + Scene);
        LayOutGamePlay();
        Run(1);
        var mermaid = Object.FindObjectOfType<MermaidCntrols>();
        // Each key is held alone for 10 frames of 0.1 s, the one second the line reports; the
        // mermaid is not reset between keys, so each result builds on the last.
        foreach (var key in new[] { KeyCode.W, KeyCode.D, KeyCode.L })
        {
            Hold(key, 10);
            // A copy of attack1 is looked for as a direct child named attack1(Clone), the name
            // Instantiate gives a copy; with none, the collider part of the line is left off.
            var attack = mermaid.transform.Find("attack1(Clone)");
            WriteLine($"Held {key} 1 s: position {mermaid.transform.position}, rotation {mermaid.transform.eulerAngles}, clip {mermaid.anim.clip.name}"
                + (attack == null ? "" : $", attack collider radius {attack.GetComponent<CapsuleCollider>().radius:0.0}"));
        }
        for (int hit = 0; hit < 3; hit++)
        {
            mermaid.GetHit();
        }
        Run(11);
        WriteLine($"3 hits: health bar {mermaid.healthImage.fillAmount:0.00}");
        // Reports a contact in the engine's place: OnTriggerEnter is called on each behaviour of
        // the finish trigger, with the mermaid's collider.
        Object.FindObjectOfType<LevelComplete>().gameObject.SendMessage("OnTriggerEnter", mermaid.GetComponent<Collider>());
        var dialogs = GameManager.instance;
        WriteLine($"Finish reached: play dialog {dialogs.dailGamePlay.activeSelf}, game over {dialogs.dailGameOver.activeSelf}, level complete {dialogs.dailLevelComplete.activeSelf}, UnlockLevel {Preferences.Instance.UnlockLevel}");
        // Progress is saved in PlayerPrefs, which outlive the scene, so the buttons printed now
        // can differ from the first list.
        Open("Menu");
        menu = LayOutMenu();
        Run(1);
        WriteLine("Menu: " + Buttons(menu));
    }

    static string Scene => SceneManager.GetActiveScene().name;

    static string Buttons(LevelSelection menu)
    {
        // Buttons are labelled by 1-based position, so Levels[0] prints as level 1.
        return string.Join(", ", menu.Levels.Select((b, i) => $"level {i + 1} " + (b.interactable ? "open" : "locked")));
    }

    /// <summary>
    /// Runs one frame after asking for the scene; in it the old scene's objects go and the new name
    /// becomes active, so the caller lays out the scene afterwards.
    /// </summary>
    public static void Open(string scene)
    {
        SceneManager.LoadScene(scene);
        Run(1);
    }

    public static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            // Each frame is 0.1 s before time scaling, so 10 frames make one second.
            Host.RunFrame(0.1f);
        }
    }

    public static void Hold(KeyCode key, int frames)
    {
        CF2Input.heldKeys.Add(key);
        Run(frames);
        CF2Input.heldKeys.Remove(key);
    }

    /// <summary>
    /// A null parent makes a root object; an inactive child is skipped by FindObjectOfType and gets
    /// no Start or Update.
    /// </summary>
    static GameObject Child(GameObject parent, string name, bool active = true)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent?.transform);
        child.SetActive(active);
        return child;
    }

    public static LevelSelection LayOutMenu()
    {
        var canvas = Child(null, "Canvas");
        var sound = canvas.AddComponent<AudioSource>();
        sound.clip = new AudioClip { name = "click" };
        canvas.AddComponent<CanvasMenu>().btnClickSound = sound;
        var selection = canvas.AddComponent<LevelSelection>();
        selection.dailLevelSelection = Child(canvas, "dailLevelSelection");
        selection.Levels = Enumerable.Range(1, 3).Select(i =>
        {
            var button = Child(selection.dailLevelSelection, "Level" + i);
            Child(button, "_lock");
            return button.AddComponent<Button>();
        }).ToArray();
        return selection;
    }

    public static Loading LayOutLoading()
    {
        var canvas = Child(null, "Canvas");
        var loading = canvas.AddComponent<Loading>();
        loading.fillImag = Child(canvas, "fill").AddComponent<Image>();
        loading.fillImag.fillAmount = 0;
        return loading;
    }

    /// <summary>
    /// The dialogs, three levels, and in level 1 the mermaid, a bobbing jellyfish, a hazard and the finish.
    /// </summary>
    public static LevelManager LayOutGamePlay()
    {
        var canvas = Child(null, "Canvas");
        var manager = canvas.AddComponent<GameManager>();
        manager.dailGamePlay = Child(canvas, "dailGamePlay");
        manager.dailGameOver = Child(canvas, "dailGameOver", false);
        manager.dailLevelComplete = Child(canvas, "dailLevelComplete", false);
        var levels = Child(null, "Levels").AddComponent<LevelManager>();
        levels.Levels = Enumerable.Range(1, 3).Select(i => Child(levels.gameObject, "Level" + i)).ToArray();
        var level = levels.Levels[0];

        var mermaid = Child(level, "Mermaid");
        mermaid.tag = "Player";
        mermaid.AddComponent<Rigidbody>().useGravity = false;
        mermaid.AddComponent<CapsuleCollider>();
        var controls = mermaid.AddComponent<MermaidCntrols>();
        Child(mermaid, "Model").AddComponent<Animation>();
        // Every public AnimationClip field of MermaidCntrols gets a clip named after the field, so
        // a printed clip name tells which field is playing.
        foreach (var clip in typeof(MermaidCntrols).GetFields().Where(f => f.FieldType == typeof(AnimationClip)))
        {
            clip.SetValue(controls, new AnimationClip { name = clip.Name });
        }
        controls.healthImage = Child(manager.dailGamePlay, "health").AddComponent<Image>();
        // The attack templates start inactive; attack1 sits one unit ahead of the mermaid with
        // radius 0, so a copy's printed radius shows any change made to it.
        controls.attack1 = Child(mermaid, "attack1", false);
        controls.attack1.transform.localPosition = new Vector3(0, 0, 1);
        controls.attack1.AddComponent<CapsuleCollider>().radius = 0;
        controls.attack2 = Child(mermaid, "attack2", false);

        var jellyfish = Child(level, "Jellyfish").AddComponent<CustomAnimation>();
        jellyfish.animType = AnimationType.MoveY;
        jellyfish.finalValue = 2;
        jellyfish.duration = 1;
        jellyfish.playOnStart = jellyfish.looping = true;
        Child(level, "Hazard").AddComponent<GameOver>().tags = new[] { "Player" };
        var finish = Child(level, "Finish");
        finish.AddComponent<Animator>();
        finish.AddComponent<MeshRenderer>();
        Child(finish, "Trigger").AddComponent<LevelComplete>();
        return levels;
    }
}
