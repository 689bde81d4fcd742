// The start: does the engine's part for the game's scripts (SampleScene builds the scene and feeds
// the input), plays a short session and prints, part by part, what the scripts computed.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
    static void Show(string part, string result) => Console.WriteLine($"{part}: {result}");

    /// <summary>
    /// Joins the cells' object names with spaces; an empty sequence gives an empty string, so
    /// nothing follows the label.
    /// </summary>
    static string Names(System.Collections.Generic.IEnumerable<GridCell> cells) => string.Join(" ", cells.Select(cell => cell.name));

    public static void Main()
    {
        // Level runs two frames before it returns, so Grid.Start has already popped the player
        // into Grid.PlayerObject, which the next line reads.
        var grid = SampleScene.Level();
        var player = Grid.PlayerObject.GetComponent<Player>();
        Show("PlayerPool", $"Pop gave {player.name}, active {player.gameObject.activeSelf}; the grid put it on {player.CurrentCell.name}");
        Show("Singletons", $"{PlayerPool.Instance.name} from the scene, {MonoBehaviourSingleton<MenuPause>.Instance.name} from GlobalPrefabs, "
            + $"{MonoBehaviourSingleton<EndLevelMenu>.Instance.GetType().Name} on a hidden new object ({MonoBehaviourSingleton<EndLevelMenu>.Instance.gameObject.hideFlags})");

        var progression = SampleScene.Progression();
        progression.Initialize();
        Show("Progression", $"LoadState: island {GameManager.Instance.CurrentIslandId}, level {GameManager.Instance.CurrentLevelIndex} (saved by the last run, else A 1)");
        Show("Progression", "mothers " + string.Join(", ", progression.Islands.Select(island => $"{island.Id}<-{island.GetMotherIsland()?.Id ?? "none"}"))
            + "; tutorial ids " + string.Join(",", progression.TutorialIndexList));
        // The store is wiped only after the saved selection has been read and printed, so the
        // first unlock line is computed with nothing stored.
        PlayerPrefsWrapper.DeleteAll();
        string Unlocks() => string.Join("  ", progression.Islands.Select(island =>
            $"{island.Id} {(island.GetUnlocked() ? "open" : "shut")} [{string.Concat(island.Levels.Select(level => level.GetUnlocked() ? "o" : "x"))}]"));
        Show("Unlocks", "islands [levels] with no scores: " + Unlocks());
        // Stores a star count under each listed level's score key: A 3 gets 1 star, the others 3,
        // and no level of S or C gets one.
        foreach (var (island, index, stars) in new[] { ("A", 1, 3), ("A", 2, 3), ("A", 3, 1), ("B", 1, 3), ("B", 2, 3) })
            PlayerPrefsWrapper.SetInt(PlayerPrefsKeys.GetLevelScoreKey(island, index), stars);
        Show("Unlocks", "after A 3,3,1 and B 3,3 stars: " + Unlocks());
        PlayerPrefsWrapper.IncInt(PlayerPrefsKeys.DEATH_COUNT, 1);
        PlayerPrefsWrapper.IncInt(PlayerPrefsKeys.DEATH_COUNT, 1);
        PlayerPrefsWrapper.IncFloat(PlayerPrefsKeys.PLAYTIME, 1.5f);
        PlayerPrefsWrapper.DeleteKey(PlayerPrefsKeys.SWEEP_COUNT);
        Show("PlayerPrefsWrapper", $"deaths {PlayerPrefsWrapper.GetInt(PlayerPrefsKeys.DEATH_COUNT)}, playtime {PlayerPrefsWrapper.GetFloat(PlayerPrefsKeys.PLAYTIME)}, "
            + $"A:3 saved {PlayerPrefsWrapper.HasKey("A:3")}, sweeps saved {PlayerPrefsWrapper.HasKey(PlayerPrefsKeys.SWEEP_COUNT)}");

        // Both pops name the Death Marker object that Level registered among the Resources assets;
        // the second comes while the first is still out.
        var marker = PoolManager.Instance.Pop("Death Marker");
        var second = PoolManager.Instance.Pop("Death Marker");
        // ActionFinished raises PoolElementActionFinished with the marker's GameObject as sender;
        // the pop after it is then compared with that same object.
        marker.GetComponent<PoolElement>().ActionFinished();
        Show("PoolManager", $"two pops from a new pool of 1 ({marker.transform.parent.name} now holds {marker.transform.parent.childCount}); "
            + $"the finished one is back: active {marker.activeSelf}, popped again {PoolManager.Instance.Pop("Death Marker") == marker}");

        var clicks = 0;
        var moves = 0;
        player.Evt_PlayerClick += point => clicks++;
        player.Evt_PlayerMoving += () => moves++;
        var follower = SampleScene.Add<PositionFollow>("Shadow", null, 0f, -0.5f, -1f);
        follower.reference = Grid.PlayerObject.transform;
        // From Cell 0,0, Grid offers only cells one unit away along x or y: Cell 1,0 and Cell 0,1.
        // Cell 2,0 is two units away (dx 2, dy 0), so the first click is not an option.
        Console.WriteLine("Clicks on Cell 2,0 (not an option), then on Cell 1,0:");
        SampleScene.Click(2f, 0f);
        SampleScene.Click(1f, 0f);
        // Frames adds 1/60 s per frame until half a second has passed, about 30 frames, which
        // outlasts the 0.25 s that MovePlayerCmd gives a move.
        SampleScene.Frames(0.5f);
        // Once the player is on Cell 1,0, the options are Cell 0,0, Cell 2,0 and Cell 1,1, each
        // one unit away.
        Show("Walk", $"now on {player.CurrentCell.name}, options {Names(grid.PossibleCellOptions)}; {clicks} click events, {moves} moving events");
        Show("PositionFollow", $"the shadow followed the player to {follower.transform.position}");
        SampleScene.Frames(1.5f);
        var broom = player.GetComponent<CharacterAnimation>().BroomAnimator;
        Show("Walk", $"after a pause the broom idles: {broom.GetCurrentAnimatorStateInfo(0).IsName("BroomIdle")}, dust playing {broom.GetComponent<AnimationAnchors>().Particles[0].isPlaying}");

        // Holds the button on (1,1) for about 30 frames, then spends one frame on (0,1) and one on
        // (0,0) before release.
        SampleScene.Drag(0.5f, (1f, 1f), (0f, 1f), (0f, 0f));
        var cells = grid.GetComponentsInChildren<GridCell>();
        Show("Flags", "held on Cell 1,1, dragged over the special Cell 0,1 to Cell 0,0: flagged " + Names(cells.Where(cell => cell.IsFlagged)));
        SampleScene.Click(1f, 1f);
        Show("Flags", $"a click on flagged Cell 1,1 (an option) clears it and stays: flagged {Names(cells.Where(cell => cell.IsFlagged))}, on {player.CurrentCell.name}");

        // Both tutorials are opened, so the three Escape taps have three things to close; the
        // labels name, first to last, what each tap should have done.
        MonoBehaviourSingleton<BoxedTutorial>.Instance.WindowActive = true;
        SampleScene.Add<TutorialDynamic>("TutorialDynamic", null).Active = true;
        foreach (var step in new[] { "boxed tutorial hidden", "dynamic tutorial's button pressed", "paused" })
        {
            SampleScene.Tap(KeyCode.Escape);
            Show("Escape", $"{step}: window {MonoBehaviourSingleton<BoxedTutorial>.Instance.WindowActive}, "
                + $"dynamic {TutorialDynamic.Instance.Active}, pause {MonoBehaviourSingleton<MenuPause>.Instance.State}");
        }
        // From Cell 1,0, Cell 2,0 is an option, so this click would count as a move if the pause
        // let it through.
        SampleScene.Click(2f, 0f);
        SampleScene.Tap(KeyCode.Escape);
        Show("Escape", $"a click while paused is ignored ({clicks} click events); Escape again: {MonoBehaviourSingleton<MenuPause>.Instance.State}");

        player.SetSpriteLayer(7);
        // Lists the sortingOrder of each SpriteRenderer under the player in child order: Body,
        // Broom, Skull, SkullShadow, as Level made them; Level set LayerOrder to 5.
        var orders = () => string.Join(",", player.GetComponentsInChildren<SpriteRenderer>().Select(renderer => renderer.sortingOrder));
        Show("Sprite layers", $"SetSpriteLayer(7): {orders()}");
        player.EditorSetSpriteLayer();
        Show("Sprite layers", $"Set Layer (LayerOrder {player.LayerOrder}): {orders()}");

        Console.WriteLine("Walk to the End cell:");
        // From Cell 1,0 the End cell is an option; arriving there sets GameOver and leaves
        // PossibleCellOptions empty.
        SampleScene.Click(2f, 0f);
        SampleScene.Frames(0.5f);
        Show("Walk", $"on {player.CurrentCell.name} at {Grid.PlayerObject.transform.position}, game over {grid.GameOver}");
        MonoBehaviourSingleton<EndLevelMenu>.Instance.AnimDone = true;
        SampleScene.Tap(KeyCode.Escape);
        // Only active root transforms are listed, so what is shown is what DontDestroyOnLoad kept
        // through the scene change.
        Show("Escape", "after the end menu's animation it left the level; roots kept: "
            + string.Join(", ", UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Where(t => t.parent == null).Select(t => t.name)));

        // A second Level adds a new GameManager beside the one kept from the first level; the
        // count below is of active GameManagers.
        grid = SampleScene.Level();
        Show("Persistent singletons", $"the next level's GameManager destroyed itself: {UnityEngine.Object.FindObjectsOfType(typeof(GameManager)).Length} GameManager left, "
            + $"the first, with island {GameManager.Instance.CurrentIslandId}");
        player = Grid.PlayerObject.GetComponent<Player>();
        player.SpawnDeathMarker();
        Show("Death", $"death marker at {player.CurrentCell.ThisMarker.transform.position} on {player.CurrentCell.name}");
        player.DestroyAndLeaveSkull();
        // The == null test is true for a destroyed object as well as for a null reference, through
        // the engine's equality operator.
        Show("Death", $"player gone {Grid.PlayerObject == null}; left on {player.CurrentCell.name}: {Children(player.CurrentCell.transform)}");

        var holder = new GameObject("Platform objects");
        // The holder stays inactive while its children are added, so no Awake runs before OS and
        // _sortingOrder are set; SetActive(true) then wakes them all.
        holder.SetActive(false);
        foreach (var os in new[] { PlatformDependent.OSs.Android, PlatformDependent.OSs.iOS, PlatformDependent.OSs.tvOS })
            SampleScene.Add<PlatformDependent>(os.ToString(), holder.transform).OS = os;
        var layered = SampleScene.Add<SpriteRenderer>("Layered", holder.transform);
        Engine.Serialize(layered.gameObject.AddComponent<SetOrderInLayer>(), "_sortingOrder", 3);
        holder.SetActive(true);
        Show("PlatformDependent", "on Awake, kept: " + string.Join(", ", holder.transform.GetComponentsInChildren<PlatformDependent>().Select(p => p.name)));
        Show("SetOrderInLayer", $"on Awake: sorting order {layered.sortingOrder}");

        Console.WriteLine("Save: the selection goes to the device for the next run.");
        GameManager.Instance.CurrentIslandId = "B";
        GameManager.Instance.CurrentLevelIndex = 2;
        // SaveState runs before PlayerPrefsWrapper.Save, so whatever it stores is already there
        // when the store is written for the next run.
        progression.SaveState();
        PlayerPrefsWrapper.Save();
    }

    /// <summary>
    /// Child names in order, joined with commas; a transform with no children gives an empty
    /// string.
    /// </summary>
    static string Children(Transform parent) => string.Join(", ", Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).name));
}
