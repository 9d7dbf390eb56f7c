// The scenes and prefabs as the Unity project holds them, built in code: objects, components,
// field values, the inspector's wiring, tags and layers. Art is left blank.
using System;
using System.Collections.Generic;
using TELVOVIO.Engine;
using UnityEngine;

public static partial class Scenes
{
    // What the screen shows, by name; the host prints each change.
    public static readonly List<KeyValuePair<string, Func<string>>> Watched = new List<KeyValuePair<string, Func<string>>>();

    /// <summary>
    /// Binds each scene name to its builder. The host calls this right after EngineHost.Reset.
    /// </summary>
    public static void Register()
    {
        Add("DodoMenu", BuildMenu);
        Add("DodoGame", BuildGame);
        Add("DodoTestingParticles", BuildTestingParticles);
        Add("DodoTestingBlocks", BuildTestingBlocks);
        Add("DodoShortHelp", BuildShortHelp);
    }

    private static void Add(string name, Action build)
    {
        // Each load clears Watched before building, so only the loaded scene's watches are
        // evaluated. The order of a builder's Watch calls is the order in which lines print.
        EngineHost.RegisterScene(name, () => { Watched.Clear(); build(); });
    }

    public static void Watch(string name, Func<string> value)
    {
        // Two watches with the same name share one entry in the host's record of printed values.
        Watched.Add(new KeyValuePair<string, Func<string>>(name, value));
    }

    private static void WatchShown(GameObject go)
    {
        // The object's name is read once, at registration.
        Watch(go.name, () => go.activeInHierarchy ? "shown" : "hidden");
    }

    // A GameObject under a parent (a prefab's children are part of the prefab).
    private static GameObject Node(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // Setting transform.parent keeps the world position, so the local position is reset to
            // place the child at its parent's origin.
            go.transform.parent = parent.transform;
            go.transform.localPosition = Vector3.zero;
        }
        return go;
    }

    private static T Node<T>(string name, GameObject parent) where T : Component
    {
        // Returns the added component, not the GameObject.
        return Node(name, parent).AddComponent<T>();
    }

    private static GameObject Prefab(string name)
    {
        return EngineHost.NewPrefab(name);
    }

    // The sorted names of the scene's components of type T that match, on one line.
    private static string Names<T>(Func<T, bool> match, Func<T, string> name) where T : Component
    {
        List<string> names = new List<string>();
        foreach (T component in UnityEngine.Object.FindObjectsOfType<T>())
        {
            if (match(component))
            {
                names.Add(name(component));
            }
        }
        // Sorting keeps the line stable across frames whatever order FindObjectsOfType returns, so
        // the host prints only real changes. No matches gives an empty string.
        names.Sort();
        return string.Join(", ", names);
    }

    private static UILabel Label(string name, GameObject parent, string text = "")
    {
        UILabel label = Node<UILabel>(name, parent);
        label.text = text;
        // An inactive or empty label reports null, which the host never prints.
        Watch(name, () => label.gameObject.activeInHierarchy && label.text != "" ? label.text : null);
        return label;
    }

    private static UIButton Button(string name, GameObject parent, EventDelegate.Callback onClick)
    {
        UIButton button = Node<UIButton>(name, parent);
        // The host's click command reaches this callback by sending OnClick to the button.
        button.onClick.Add(new EventDelegate(onClick));
        return button;
    }

    /// <summary>
    /// Adds a scale tween to the object. Callers disable it where it should not play at the start.
    /// </summary>
    private static TweenScale Tween(GameObject go, Vector3 from, Vector3 to, float duration)
    {
        TweenScale tween = go.AddComponent<TweenScale>();
        tween.from = from;
        tween.to = to;
        tween.duration = duration;
        return tween;
    }

    // A sound asset: an AudioSource with its clips.
    private static GameObject Sound(string name, int clips = 1, bool loop = false)
    {
        GameObject go = Prefab(name);
        AudioSource source = go.AddComponent<AudioSource>();
        source.loop = loop;
        SoundElement sound = go.AddComponent<SoundElement>();
        sound._Clips = new AudioClip[clips];
        for (int i = 0; i < clips; ++i)
        {
            // Each clip is 44100 samples of one channel at 44100 Hz, so one second of blank audio.
            // For example, GemSound gets clips GemSound_0 to GemSound_4.
            sound._Clips[i] = AudioClip.Create(name + "_" + i, 44100, 1, 44100, false);
        }
        return go;
    }

    // An effect asset: a particle system that plays once for its duration, or loops.
    private static GameObject Fx(string name, bool loop = false, float duration = 1f)
    {
        GameObject go = Prefab(name);
        ParticleSystem ps = go.AddComponent<ParticleSystem>();
        // A one-shot effect lasts the default of one second unless a duration is passed.
        ps.loop = loop;
        ps.duration = duration;
        return go;
    }

    private static AnimationCurve Linear()
    {
        // Tangents of 1 at both keys keep the curve a straight line from (0, 0) to (1, 1).
        return new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));
    }

    private static AnimationCurve Flat(float value)
    {
        // Both keys hold the same value, so the curve stays at that value between 0 and 1.
        return new AnimationCurve(new Keyframe(0f, value), new Keyframe(1f, value));
    }

    private static GameObject SceneTransitionPrefab()
    {
        // Each call makes a new prefab, so the menu and the game each get their own transition.
        GameObject transition = Prefab("SceneTransition");
        transition.AddComponent<SceneTransition>();
        return transition;
    }

    // DodoMenu: the welcome screen that loads the level in the background.
    private static void BuildMenu()
    {
        GameObject root = Node<UIRoot>("UI Root", null).gameObject;
        DodoWelcomeMenuAction menu = root.AddComponent<DodoWelcomeMenuAction>();
        // The menu is given the game scene's name to load.
        menu.dodoLevel = "DodoGame";
        menu.sceneTransition = SceneTransitionPrefab();

        menu.loadingPanel = Node("LoadingPanel", root);
        menu.progressBar = Node<UIProgressBar>("ProgressBar", menu.loadingPanel);
        menu.titlePanel = Node("TitlePanel", root);
        Label("Title", menu.titlePanel, "Dodo Run");
        Button("Play", menu.titlePanel, menu.ButtonPressed);
        // The title panel starts hidden and is watched only afterwards, so only its appearance
        // prints.
        menu.titlePanel.SetActive(false);

        WatchShown(menu.loadingPanel);
        WatchShown(menu.titlePanel);
        // While loading is shown, prints the progress as a rounded percentage. For example, 0.426
        // prints 43%.
        Watch("Loading", () => menu.loadingPanel.activeInHierarchy ? Mathf.RoundToInt(menu.progressBar.value * 100f) + "%" : null);
    }

    // DodoShortHelp: the help screen filled from localization.
    private static void BuildShortHelp()
    {
        GameObject root = Node<UIRoot>("UI Root", null).gameObject;
        DodoShortHelp help = root.AddComponent<DodoShortHelp>();
        // All fifteen labels start empty, so their watches print only once text has been set.
        help.m_section1 = new DodoShortHelp.Section1
        {
            titleLabel = Label("Section1Title", root), eggsLabel = Label("Section1Eggs", root),
            goldenEggsLabel = Label("Section1GoldenEggs", root), distanceLabel = Label("Section1Distance", root),
            enemiesLabel = Label("Section1Enemies", root),
        };
        help.m_section2 = new DodoShortHelp.Section2
        {
            titleLabel = Label("Section2Title", root), grenadeLabel = Label("Section2Grenade", root),
            watermelonLabel = Label("Section2Watermelon", root), bothLabel = Label("Section2Both", root),
        };
        help.m_section3 = new DodoShortHelp.Section3
        {
            titleLabel = Label("Section3Title", root), featherLabel = Label("Section3Feathers", root),
            mexicanLabel = Label("Section3Mexican", root), spartanLabel = Label("Section3Spartan", root),
            indianaLabel = Label("Section3Indiana", root), topGunLabel = Label("Section3TopGun", root),
        };
    }

    // DodoTestingParticles: effects previewed on a dodo over ground on the "Obstacles" layer.
    private static void BuildTestingParticles()
    {
        EngineHost.RegisterLayer(8, "Obstacles");
        Camera camera = Node<Camera>("Main Camera", null);
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 10f, -10f);
        camera.transform.rotation = Quaternion.Euler(45f, 0f, 0f);

        GameObject ground = Node("Ground", null);
        // The ground goes on layer 8, registered as Obstacles just above.
        ground.layer = 8;
        // The box is one unit tall and centred half a unit down, so its top face is at y = 0.
        BoxCollider box = ground.AddComponent<BoxCollider>();
        box.size = new Vector3(40f, 1f, 40f);
        box.center = new Vector3(0f, -0.5f, 0f);

        DodoTestingParticleScene scene = Node<DodoTestingParticleScene>("ParticleScene", null);
        scene._Dodo = Node("Dodo", null).transform;
        // Two looping dodo effects, two one-shot bursts and one looping trail, all built by Fx.
        scene._DodoParticleGroup._Particles = new List<GameObject> { Fx("Dodo_Run", true), Fx("Dodo_SpartanAura", true) };
        scene._BurstParticleGroup._Particles = new List<GameObject> { Fx("Enemy_Die"), Fx("Item_Sparkle") };
        scene._TrailParticleGroup._Particles = new List<GameObject> { Fx("Dodo_TopGun", true) };

        Watch("Group", () => scene._ParticleType.ToString());
        Watch("Effect", () =>
        {
            // The group is chosen by _ParticleType: Dodo, then Burst, and any other value falls
            // through to the trail group.
            DodoTestingParticleScene.ParticleGroup group = scene._ParticleType == DodoTestingParticleScene.ParticleType.Dodo ? (DodoTestingParticleScene.ParticleGroup)scene._DodoParticleGroup
                : scene._ParticleType == DodoTestingParticleScene.ParticleType.Burst ? (DodoTestingParticleScene.ParticleGroup)scene._BurstParticleGroup : scene._TrailParticleGroup;
            // An index below zero means no effect is selected, and the watch prints None.
            return group._ParticleIndex < 0 ? "None" : group._Particles[group._ParticleIndex].name;
        });
        Watch("Playing", () => Names<ParticleSystem>(ps => ps.isPlaying, ps => ps.name + " at " + ps.transform.position));
        Watch("Dodo", () => scene._Dodo.position.ToString());
    }

    // DodoTestingBlocks: every block prefab chained end to start.
    private static void BuildTestingBlocks()
    {
        // Builds the whole asset set, only to reach the block prefabs.
        BuildAssets();
        DodoTestingBlocks blocks = Node<DodoTestingBlocks>("TestingBlocks", null);
        // Holds each prefab's DodoGameBlock, in the order of AllBlocks.
        blocks.m_allblockPrefabs = new List<DodoGameBlock>();
        foreach (GameObject block in _Assets.AllBlocks)
        {
            blocks.m_allblockPrefabs.Add(block.GetComponent<DodoGameBlock>());
        }
        Watch("Blocks", () =>
        {
            List<string> names = new List<string>();
            foreach (Transform child in blocks.transform)
            {
                DodoGameBlock block = child.GetComponent<DodoGameBlock>();
                // Each child prints its world entry and exit points, which are its position plus
                // the block's offsets. For example, a child at z 20 with its entry offset at zero
                // prints its entry at z 20.
                names.Add(child.name + " " + (child.position + block._EntryPosition) + "->" + (child.position + block._ExitPosition));
            }
            return string.Join(", ", names);
        });
    }
}
