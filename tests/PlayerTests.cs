/*
 * Drives a Player on the level from SampleScene.Level through clicks, drags, key taps and elapsed
 * frames. The tests check where the player walks, which cells get flagged, the walk sounds printed
 * to the console, the chain of menus behind Escape, death, and sprite layers. CurrentPlayer reads
 * the player from Grid.PlayerObject on each call. Cell and Flagged find cells by names of the form
 * "Cell x,y".
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
    readonly Grid grid;

    public PlayerTests() => grid = SampleScene.Level();

    Player CurrentPlayer => Grid.PlayerObject.GetComponent<Player>();

    /// <summary>
    /// Single throws if no cell, or more than one, has the name, so a wrong coordinate fails the
    /// test at once.
    /// </summary>
    GridCell Cell(string at) => grid.GetComponentsInChildren<GridCell>().Single(cell => cell.name == "Cell " + at);

    string[] Flagged() => grid.GetComponentsInChildren<GridCell>().Where(cell => cell.IsFlagged).Select(cell => cell.name).ToArray();

    [Fact]
    public void A_click_on_an_option_walks_there_and_the_grid_takes_the_arrival()
    {
        int clicks = 0, moves = 0;
        CurrentPlayer.Evt_PlayerClick += point => clicks++;
        CurrentPlayer.Evt_PlayerMoving += () => moves++;
        // (1,0) is an option next to the starting cell (0,0). Before any frame passes, the click
        // plays the azul sound at pitch 1, starts the cell's click animation and sets nextCell.
        SampleScene.Click(1f, 0f);
        Assert.Equal("sound: sfx-gameplay-tile-azul-1 at pitch 1.00\n", Output.ToString().Replace("\r", ""));
        Assert.True(Cell("1,0").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("click"));
        Assert.Same(Cell("1,0"), CurrentPlayer.nextCell);

        // After half a second the walk is over: nextCell is cleared, the player stands on (1,0) at
        // z -1, and the options become (0,0), (2,0) and (1,1) in that order.
        SampleScene.Frames(0.5f);
        Assert.Null(CurrentPlayer.nextCell);
        Assert.Equal(new Vector3(1f, 0f, -1f), Grid.PlayerObject.transform.position);
        Assert.Same(Cell("1,0"), CurrentPlayer.CurrentCell);
        Assert.Equal(new[] { "Cell 0,0", "Cell 2,0", "Cell 1,1" }, grid.PossibleCellOptions.Select(cell => cell.name));
        // Each event fired once for the one click.
        Assert.Equal((1, 1), (clicks, moves));

        // Another 1.5 s of standing still puts the broom animator in BroomIdle with its first
        // particle system stopped.
        SampleScene.Frames(1.5f);
        var broom = CurrentPlayer.GetComponent<CharacterAnimation>().BroomAnimator;
        Assert.True(broom.GetCurrentAnimatorStateInfo(0).IsName("BroomIdle"));
        Assert.False(broom.GetComponent<AnimationAnchors>().Particles[0].isPlaying);
    }

    [Fact]
    public void The_walk_sound_names_the_tile_and_rises_in_three_tiers_up_to_the_End_cell()
    {
        // walkPitch is static and sets both the sound tier and the pitch. At 2.5 the steps sound
        // at tier 2, pitch 1.50 then 1.55, and at 3.2 at tier 3, pitch 1.20 then 1.25.
        Player.walkPitch = 2.5f;
        // The tiles on this route are (0,1) especial, (0,0) and (1,0) azul, and (2,0) the End
        // cell, final.
        SampleScene.Click(0f, 1f);
        SampleScene.Frames(0.5f);
        SampleScene.Click(0f, 0f);
        SampleScene.Frames(0.5f);
        Player.walkPitch = 3.2f;
        SampleScene.Click(1f, 0f);
        SampleScene.Frames(0.5f);
        SampleScene.Click(2f, 0f);
        SampleScene.Frames(0.5f);
        Assert.Equal(new[] { "especial-2 at pitch 1.50", "azul-2 at pitch 1.55", "azul-3 at pitch 1.20", "final-3 at pitch 1.25" },
            Output.ToString().Split('\n', System.StringSplitOptions.RemoveEmptyEntries).Select(line => line.Trim().Replace("sound: sfx-gameplay-tile-", "")));
        // On the End cell the player sits at y -0.2 instead of 0, the game is over and no options
        // remain.
        Assert.Equal(new Vector3(2f, -0.2f, -1f), Grid.PlayerObject.transform.position);
        Assert.True(grid.GameOver);
        Assert.Empty(grid.PossibleCellOptions);
    }

    [Fact]
    public void Clicks_off_the_options_or_with_walking_off_stay_and_cleared_listeners_hear_nothing()
    {
        var moves = 0;
        CurrentPlayer.Evt_PlayerMoving += () => moves++;
        // (2,0) is not an option from (0,0), so the click plays only the generic tile sound and
        // does not walk.
        SampleScene.Click(2f, 0f);
        Assert.Contains("sfx-gameplay-tile-generico", Output.ToString());
        // With walking off, a click on a valid option neither moves the player nor plays the azul
        // sound.
        CurrentPlayer.ToggleWalk(false);
        SampleScene.Click(1f, 0f);
        SampleScene.Frames(0.5f);
        Assert.Same(Cell("0,0"), CurrentPlayer.CurrentCell);
        Assert.DoesNotContain("azul", Output.ToString());

        CurrentPlayer.ToggleWalk(true);
        // ClearPlayerIsMoving drops the listener added above, so the walk to (1,0) happens but
        // moves stays 0.
        CurrentPlayer.ClearPlayerIsMoving();
        SampleScene.Click(1f, 0f);
        SampleScene.Frames(0.5f);
        Assert.Same(Cell("1,0"), CurrentPlayer.CurrentCell);
        Assert.Equal(0, moves);
    }

    [Fact]
    public void A_held_press_flags_and_a_drag_spreads_it_but_never_to_special_cells()
    {
        // Held 0.5 s on (1,1), the press flags that cell, and the drag carries flags to (1,0) but
        // skips the especial cell (0,1). No sound plays and the player stays put.
        SampleScene.Drag(0.5f, (1f, 1f), (0f, 1f), (1f, 0f));
        Assert.Equal(new[] { "Cell 1,0", "Cell 1,1" }, Flagged().OrderBy(name => name));
        Assert.Equal("", Output.ToString());
        Assert.Same(Cell("0,0"), CurrentPlayer.CurrentCell);
    }

    [Fact]
    public void A_press_on_a_flag_clears_flags_and_never_walks()
    {
        // This flags (1,0) and (1,1), and the click that follows on flagged (1,0) unflags only
        // that cell.
        SampleScene.Drag(0.5f, (1f, 0f), (1f, 1f));
        SampleScene.Click(1f, 0f);
        Assert.Equal(new[] { "Cell 1,1" }, Flagged());
        // A 0.1 s press that starts on the remaining flag and drags to (1,0) clears it, and like
        // the click it neither walks nor plays a sound.
        SampleScene.Drag(0.1f, (1f, 1f), (1f, 0f));
        SampleScene.Frames(0.5f);
        Assert.Empty(Flagged());
        Assert.Equal("", Output.ToString());
        Assert.Same(Cell("0,0"), CurrentPlayer.CurrentCell);
    }

    [Fact]
    public void Escape_closes_the_tutorials_then_toggles_pause_then_leaves_after_game_over()
    {
        // Each Escape closes only the first open thing in this order: the boxed tutorial window,
        // then the dynamic tutorial, then the pause toggle.
        var boxed = MonoBehaviourSingleton<BoxedTutorial>.Instance;
        var pause = MonoBehaviourSingleton<MenuPause>.Instance;
        boxed.WindowActive = true;
        var dynamic = SampleScene.Add<TutorialDynamic>("TutorialDynamic", null);
        dynamic.Active = true;
        SampleScene.Click(1f, 0f);
        SampleScene.Tap(KeyCode.Escape);
        Assert.Equal((false, true), (boxed.WindowActive, dynamic.Active));
        SampleScene.Tap(KeyCode.Escape);
        Assert.False(dynamic.Active);
        SampleScene.Tap(KeyCode.Escape);
        Assert.Equal(MenuPause.States.Paused, pause.State);
        SampleScene.Click(1f, 0f);
        // Neither click played a sound: the first came while a tutorial was open, the second while
        // paused.
        Assert.Equal("", Output.ToString());
        SampleScene.Tap(KeyCode.Escape);
        Assert.Equal(MenuPause.States.Playing, pause.State);

        // After game over, Escape does nothing until EndLevelMenu reports AnimDone. It then leaves
        // the level, which destroys the grid while the persistent GameManager survives.
        grid.GameOver = true;
        SampleScene.Tap(KeyCode.Escape);
        Assert.True(grid != null);
        Assert.Equal(MenuPause.States.Playing, pause.State);
        MonoBehaviourSingleton<EndLevelMenu>.Instance.AnimDone = true;
        SampleScene.Tap(KeyCode.Escape);
        Assert.True(grid == null);
        Assert.True(GameManager.Instance != null);
    }

    [Fact]
    public void Death_leaves_a_pooled_marker_and_the_skull_on_the_cell()
    {
        var dead = CurrentPlayer;
        var cell = dead.CurrentCell;
        // The marker is parented to the player's cell at local position (0,-0.1,-0.6).
        dead.SpawnDeathMarker();
        Assert.Same(cell.transform, cell.ThisMarker.transform.parent);
        Assert.Equal(new Vector3(0f, -0.1f, -0.6f), cell.ThisMarker.transform.localPosition);
        // The player is destroyed, but its Skull and SkullShadow move to the cell, so they can
        // still be read through dead.
        dead.DestroyAndLeaveSkull();
        Assert.True(dead == null);
        Assert.Same(cell.transform, dead.Skull.parent);
        Assert.Same(cell.transform, dead.SkullShadow.parent);

        var pooled = SampleScene.Add<Player>("Player", null);
        // A Player added straight to the scene is destroyed when it is returned to the pool.
        pooled.ReturnToPool();
        Assert.True(pooled == null);
    }

    [Fact]
    public void Sprite_layers_go_to_every_sprite_of_the_player()
    {
        // EditorSetSpriteLayer then puts all four player sprites at order 5, whatever
        // SetSpriteLayer wrote.
        CurrentPlayer.SetSpriteLayer(7);
        Assert.All(CurrentPlayer.GetComponentsInChildren<SpriteRenderer>(), renderer => Assert.Equal(7, renderer.sortingOrder));
        CurrentPlayer.EditorSetSpriteLayer();
        Assert.Equal(new[] { 5, 5, 5, 5 }, CurrentPlayer.GetComponentsInChildren<SpriteRenderer>().Select(renderer => renderer.sortingOrder));
    }
}
