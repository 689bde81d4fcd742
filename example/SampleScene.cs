// The engine's part for the example and the tests: builds in code what a level's scene and its
// assets would hold, and feeds the pointer and keys through the stand-in's input and frames.
using System.Linq;
using UnityEngine;

public static class SampleScene
{
    public static T Add<T>(string name, Transform parent, float x = 0f, float y = 0f, float z = 0f) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, z);
        return go.AddComponent<T>();
    }

    // Islands A, B, special S (B names it) and C; the levels of A are tutorials.
    public static Progression Progression()
    {
        var progression = ScriptableObject.CreateInstance<Progression>();
        progression.Islands = new[] { Island("A", 3, ""), Island("B", 2, "S"), Island("S", 2, ""), Island("C", 2, "") };
        progression.Islands[2].IsSpecial = true;
        return progression;
    }

    static Island Island(string id, int levels, string specialIslandId) => new Island
    {
        Id = id,
        SpecialIslandId = specialIslandId,
        Levels = Enumerable.Range(1, levels).Select(index => new Level { Index = index, IsTutorial = id == "A", TutorialId = index }).ToArray()
    };

    // A level's scene:     (0,1) Special  (1,1)
    //                      (0,0) Start    (1,0)  (2,0) End
    // It is built inactive, filled, then activated, and runs its first two frames: the grid places
    // the player from the PlayerPool, then the player starts.
    public static Grid Level()
    {
        Add<GameManager>("GameManager", null);
        var level = new GameObject("Level");
        level.SetActive(false);
        Add<Camera>("Main Camera", level.transform, 0f, 0f, -10f);
        Add<BoxedTutorial>("BoxedTutorial", level.transform);
        var menuPause = Engine.Asset(new GameObject("MenuPause")).AddComponent<MenuPause>();
        Add<GlobalPrefabs>("GlobalPrefabs", level.transform).PrefabList = new[] { menuPause.gameObject };

        var grid = Add<Grid>("Grid", level.transform);
        foreach (var (x, y, type) in new[] { (0, 0, Sweeper.Types.Plain), (1, 0, Sweeper.Types.Plain), (2, 0, Sweeper.Types.End),
                     (0, 1, Sweeper.Types.Special), (1, 1, Sweeper.Types.Plain) })
        {
            var cell = Add<GridCell>($"Cell {x},{y}", grid.transform, x, y);
            cell.Type = type;
            cell.gameObject.AddComponent<Animator>();
        }
        grid.StartCell = grid.GetComponentsInChildren<GridCell>()[0];

        var player = Add<Player>("Player", Add<PlayerPool>("PlayerPool", level.transform).transform);
        player.gameObject.SetActive(false);
        player.ClickTime = 0.3f;
        player.EndCellYOffset = 0.2f;
        player.LayerOrder = 5;
        var animation = player.gameObject.AddComponent<CharacterAnimation>();
        animation.BodyAnimator = Add<Animator>("Body", player.transform);
        animation.BodyAnimator.CrossFadeInFixedTime("Idle", 0f);
        animation.BroomAnimator = Add<Animator>("Broom", player.transform);
        animation.BroomAnimator.gameObject.AddComponent<AnimationAnchors>().Particles = new[] { Add<ParticleSystem>("Dust", animation.BroomAnimator.transform) };
        animation.BodyAnimator.gameObject.AddComponent<SpriteRenderer>();
        animation.BroomAnimator.gameObject.AddComponent<SpriteRenderer>();
        player.Skull = Add<SpriteRenderer>("Skull", player.transform).transform;
        player.SkullShadow = Add<SpriteRenderer>("SkullShadow", player.transform).transform;

        // The sound art is missing: blank placeholder clips under the names that the scripts play.
        var sounds = Add<SoundEffectsPlayer>("SoundEffectsPlayer", level.transform);
        sounds.Source = sounds.gameObject.AddComponent<AudioSource>();
        sounds.Clips = new[] { "azul", "final", "especial" }
            .SelectMany(kind => new[] { 1, 2, 3 }.Select(step => $"sfx-gameplay-tile-{kind}-{step}"))
            .Append("sfx-gameplay-tile-generico").Select(clip => new AudioClip { name = clip }).ToArray();

        var marker = new GameObject("Death Marker");
        Resources.Register("Poolables/Death Marker", marker);
        marker.AddComponent<DeathMarker>();

        level.SetActive(true);
        Engine.Frame();
        Engine.Frame();
        return grid;
    }

    public static void Frames(float seconds)
    {
        for (var time = 0f; time < seconds; time += 1f / 60f)
            Engine.Frame();
    }

    public static void Tap(KeyCode key)
    {
        Input.Press(key);
        Engine.Frame();
        Input.Release(key);
        Engine.Frame();
    }

    public static void Click(float x, float y)
    {
        Input.mousePosition = new Vector3(x, y, 0f);
        Tap(KeyCode.Mouse0);
    }

    // Presses on the first point, holds for the given time, then drags through the others and lets go.
    public static void Drag(float holdSeconds, params (float x, float y)[] points)
    {
        Input.mousePosition = new Vector3(points[0].x, points[0].y, 0f);
        Input.Press(KeyCode.Mouse0);
        Frames(holdSeconds);
        foreach (var point in points.Skip(1))
        {
            Input.mousePosition = new Vector3(point.x, point.y, 0f);
            Engine.Frame();
        }
        Input.Release(KeyCode.Mouse0);
        Engine.Frame();
    }
}
