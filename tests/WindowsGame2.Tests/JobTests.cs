/*
 * Plays Game1 through the Play driver to check each job end to end. Every test builds a fresh Play
 * and reaches the menu or a level by key presses. It then holds keys, runs frames, and reads or
 * sets Game1's private fields by name. Setting a timer field to its matching delay field makes
 * that timer come due on the next frame, so no test waits real time for it. Kill, Drop, StandOn
 * and Die stage the scene by moving the player and enemies before running frames, so the points
 * and health asserted come from the game's own rules.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace WindowsGame2.Tests;

/// <summary>One test a job of ../shared/JOBS.md, played through Game1 with the keys.</summary>
public class JobTests
{
    [Fact]
    public void MenuCursorWrapsLockedLevelsStayAndSoundAndFullscreenToggle()
    {
        // Play starts with no keys held, and ToMenu leaves the game one frame into the menu.
        using var play = new Play();
        play.ToMenu();
        // Up from the first row wraps to row 4, and Down from there wraps back to row 0, so the
        // menu has five rows.
        play.Press(Keys.Up);
        Assert.Equal(4, play.Get<int>("pilposs"));
        play.Press(Keys.Down);
        Assert.Equal(0, play.Get<int>("pilposs"));

        // Row 1 starts level 2, which is locked in a new game, so Enter leaves the state at Menu.
        play.Press(Keys.Down);
        play.Press(Keys.Enter);
        Assert.Equal(GameState.Menu, play.State);

        // Three more presses of Down from row 1 land on row 4, the sound row. Each Enter flips
        // issound and swaps the texture between the nosound and sound assets.
        for (int i = 0; i < 3; i++)
            play.Press(Keys.Down);
        play.Press(Keys.Enter);
        Assert.False(play.Get<bool>("issound"));
        Assert.Equal("nosound", play.Get<Texture2D>("sound").Name);
        play.Press(Keys.Enter);
        Assert.True(play.Get<bool>("issound"));
        Assert.Equal("sound", play.Get<Texture2D>("sound").Name);

        // F is held for four frames and then released for one. The check only compares the end
        // state with the start: the screen mode must end up changed and the menu must stay open.
        var graphics = play.Get<GraphicsDeviceManager>("graphics");
        bool fullscreen = graphics.IsFullScreen;
        play.Hold(Keys.F);
        play.Frame(4);
        play.Hold();
        play.Frame();
        Assert.NotEqual(fullscreen, graphics.IsFullScreen);
        Assert.Equal(GameState.Menu, play.State);
    }

    /// <summary>
    /// Each data row gives the menu row, then the level it opens: enemy count, block count, point
    /// multiplier and the player's starting position.
    /// </summary>
    [Theory]
    [InlineData(0, 2, 28, 1, 500, 500)]
    [InlineData(1, 5, 24, 2, 200, 400)]
    [InlineData(2, 10, 16, 3, 500, 500)]
    [InlineData(3, 15, 61, 4, 400, 400)]
    public void EnterGoesThroughThePrologIntoTheLevel(int row, int enemies, int blocks, int multiplier, int x, int y)
    {
        using var play = new Play();
        // Later levels are unlocked through their private flags, so any row can be entered.
        play.Set("level2locked", false);
        play.Set("level3locked", false);
        play.Set("level4locked", false);
        play.ToMenu();
        for (int i = 0; i < row; i++)
            play.Press(Keys.Down);
        // Enter on a level row opens its prolog. The wait lets prologtransp rise past 0.1 before
        // the second Enter.
        play.Press(Keys.Enter);
        Assert.Equal(GameState.Prolog, play.State);
        play.FramesUntil(() => play.Get<float>("prologtransp") > 0.1f);

        // The second Enter leaves the prolog. By the time the state is Game, drawloading2 is set
        // and prologtransp has gone below -0.04.
        play.Press(Keys.Enter);
        play.FramesUntil(() => play.State == GameState.Game);
        Assert.True(play.Get<bool>("drawloading2"));
        Assert.True(play.Get<float>("prologtransp") < -0.04f);

        Assert.Equal(enemies, play.Zombies.Count);
        Assert.Equal(blocks, play.Get<List<Blocks>>("blocks").Count);
        Assert.Equal(multiplier, play.Get<int>("pointtimes"));
        Assert.Equal(new Vector2(x, y), play.Player);
        // Entering a level starts the music, which Play's Dispose stops again.
        Assert.Equal(MediaState.Playing, MediaPlayer.State);
        // One more frame runs first, because dancefloor is checked to be set only for row 3, the
        // fourth level.
        play.Frame();
        Assert.Equal(row == 3, play.Get<Texture2D>("dancefloor") != null);
    }

    [Fact]
    public void WasdMovesThreePixelsAFrameBlocksStopAndEdgesHold()
    {
        using var play = new Play();
        play.StartLevel();
        var start = play.Player;
        // D alone moves the player 3 to the right in one frame. A with S then cancels that step
        // and adds 3 downward, so the position sums to the start plus (0, 3).
        play.Hold(Keys.D);
        play.Frame();
        Assert.Equal(start + new Vector2(3, 0), play.Player);
        play.Hold(Keys.A, Keys.S);
        play.Frame();
        Assert.Equal(start + new Vector2(0, 3), play.Player);

        // Below the sixth block of the row at y 400, walking up into it.
        play.Player = new Vector2(1008, 453);
        // From y 453, ten frames of W at 3 a frame would reach 423 unchecked. The block stops the
        // player at 441.
        play.Hold(Keys.W);
        play.Frame(10);
        Assert.Equal(new Vector2(1008, 441), play.Player);

        // Twenty frames of D from x 1300 would reach 1360 unchecked. The right edge holds the
        // player at the window width minus 32.
        play.Player = new Vector2(1300, 600);
        play.Hold(Keys.D);
        play.Frame(20);
        Assert.Equal(play.Game.Window.ClientBounds.Width - 32, play.Player.X);
    }

    [Fact]
    public void ArrowsFireTheWayTheyPointAndTurnThePlayer()
    {
        using var play = new Play();
        play.StartLevel();
        var bullets = play.Get<List<Bullets>>("bullets");
        // Holding Left fires a bullet at (-5, 0) and swaps rightWalk to sprite3. The wait runs
        // until the first shot appears rather than for a fixed number of frames.
        play.Hold(Keys.Left);
        play.FramesUntil(() => bullets.Count > 0);
        Assert.Equal(new Vector2(-5, 0), Assert.Single(bullets).velocity);
        Assert.Equal("sprite3", play.Get<Texture2D>("rightWalk").Name);

        // Left with Up fires diagonally at 5 on each axis, and rightWalk becomes sprite7.
        play.Hold(Keys.Left, Keys.Up);
        play.FramesUntil(() => bullets.Count > 1);
        Assert.Equal(new Vector2(-5, -5), bullets[1].velocity);
        Assert.Equal("sprite7", play.Get<Texture2D>("rightWalk").Name);
    }

    [Fact]
    public void BulletsWearBlocksThroughTheirFramesAndKillsScoreAndLeaveBeer()
    {
        using var play = new Play();
        play.StartLevel();
        // Holding Up from (1008, 600) sends bullets into the block at (1015, 400). The block shows
        // offsets 0 to 200 in steps of 50 before it is removed, and breaking it scores 10.
        play.Player = new Vector2(1008, 600);
        play.Hold(Keys.Up);
        Assert.Equal(new[] { 0, 50, 100, 150, 200 }, play.FramesUntilBroken(new Vector2(1015, 400)));
        Assert.Equal(10, play.Points);

        // Kill lines the enemy up and fires until it is hidden. The kill adds 1000 points, sets
        // the enemy's texture back to its normal frame, leaves one DeadBeer and sets gohometrue.
        var zombie = play.Zombies[0];
        play.Kill(zombie);
        Assert.Equal(1010, play.Points);
        Assert.Equal("zombie" + zombie.texturenum + "normal", zombie.texture.Name);
        Assert.Single(play.Get<List<DeadBeer>>("deadbeers"));
        Assert.True(zombie.gohometrue);
    }

    [Fact]
    public void ATouchTakes300AndTheThirdShowsTheDeadScreen()
    {
        using var play = new Play();
        play.StartLevel();
        var zombie = play.Zombies[0];
        // An enemy placed at the player plus (32, 32) costs 300 health, from 900 down to 600.
        // Three more frames of contact take nothing more, so Die has to force elapsed3 due for
        // each further hit.
        zombie.position = play.Player + new Vector2(32, 32);
        play.Frame();
        Assert.Equal(600, play.Get<int>("pos"));
        play.Frame(3);
        Assert.Equal(600, play.Get<int>("pos"));

        // Die repeats hits until the state leaves Game, which leaves health at 0. One frame on the
        // dead screen stops the music.
        play.Die();
        Assert.Equal(GameState.Dead, play.State);
        Assert.Equal(0, play.Get<int>("pos"));
        play.Frame();
        Assert.Equal(MediaState.Stopped, MediaPlayer.State);
        // Enemies keep moving on the dead screen, so the enemy's position changes over three
        // frames.
        var wander = zombie.position;
        play.Frame(3);
        Assert.NotEqual(wander, zombie.position);
    }

    [Fact]
    public void AClearedFieldDropsCoinsThenTheNextWaveComes()
    {
        using var play = new Play();
        play.StartLevel();
        // In the corner, away from where coins fall.
        play.Player = Vector2.Zero;
        // Each enemy is hidden, given gohometrue and put on its home spot. Two frames later the
        // list is empty, and clearing the field has dropped between 10 and 29 coins.
        foreach (var z in play.Zombies)
        {
            z.isVisible = false;
            z.gohometrue = true;
            z.position = z.gohome;
        }
        play.Frame(2);
        Assert.Empty(play.Zombies);
        var moneys = play.Get<List<Money>>("moneys");
        Assert.InRange(moneys.Count, 10, 29);

        var coin = moneys[0];
        // Standing on the first coin collects every coin within 32 pixels of it, so the expected
        // points are the sum of their worth.
        var near = moneys.Where(m => Vector2.Distance(m.position, coin.position) < 32).Sum(m => m.worth);
        play.StandOn(coin.position);
        play.FramesUntil(() => moneys.All(m => m.isVisible));
        Assert.Equal(near, play.Points);

        // Forcing elapsed6 due brings the next wave: round 2 with 6 enemies.
        play.Set("elapsed6", play.Get<float>("delay6"));
        play.Frame();
        Assert.Equal(2, play.Get<int>("round"));
        Assert.Equal(6, play.Zombies.Count);
    }

    [Fact]
    public void FullHealthFillsTheBar()
    {
        using var play = new Play();
        play.StartLevel();
        // Health starts full, so a hit takes it to 600 first. That way the full-health pickup can
        // be seen raising it back to 900, after which the pickup is gone from its list.
        play.Zombies[1].position = play.Player + new Vector2(32, 32);
        play.Frame();
        Assert.Equal(600, play.Get<int>("pos"));

        // Drop forces that power-up's timer due and then kills an enemy, which leaves exactly one
        // pickup.
        play.Drop("elapsed8", "delay8");
        play.StandOn(Assert.Single(play.Get<List<PowerupFullHealth>>("powerupfullhealths")).position);
        Assert.Equal(900, play.Get<int>("pos"));
        Assert.Empty(play.Get<List<PowerupFullHealth>>("powerupfullhealths"));
    }

    [Fact]
    public void NukeScoresKillsEveryEnemyAndShrinksOnItsOwnTimer()
    {
        using var play = new Play();
        play.StartLevel();
        // The nuke adds 400 to the 1000 from the kill that dropped it. It hides every enemy with
        // gohometrue set and starts nuke effects.
        play.Drop("elapsed10", "delay10");
        play.StandOn(Assert.Single(play.Get<List<PowerUpNuke>>("powerupnukes")).position);
        Assert.Equal(1400, play.Points);
        Assert.All(play.Zombies, z => Assert.True(z.gohometrue && !z.isVisible));
        Assert.NotEmpty(play.Get<List<Nukeeffect>>("nukeeffects"));

        // With both timers at zero, one frame must advance elapsed11 by the same amount as
        // elapsed4. Once elapsed11 is forced due, scale2 reads 1.95 after the next frame.
        play.Set("elapsed11", 0f);
        play.Set("elapsed4", 0f);
        play.Frame();
        Assert.Equal(play.Get<float>("elapsed4"), play.Get<float>("elapsed11"));
        play.Set("elapsed11", play.Get<float>("delay11"));
        play.Frame();
        Assert.Equal(1.95f, play.Get<float>("scale2"), 3);

        // Once killall goes false, the effect list is empty.
        play.FramesUntil(() => !play.Get<bool>("killall"));
        Assert.Empty(play.Get<List<Nukeeffect>>("nukeeffects"));
    }

    [Fact]
    public void ShotgunFiresThreeForItsTime()
    {
        using var play = new Play();
        play.StartLevel();
        play.Drop("elapsed12", "delay12");
        play.StandOn(Assert.Single(play.Get<List<PowerUpShotgun>>("powerupshotguns")).position);
        Assert.True(play.Get<bool>("shotgunmode"));

        var bullets = play.Get<List<Bullets>>("bullets");
        // The bullet list is cleared so that only the first shotgun volley is read. Down fires
        // three bullets with x speeds 1, -1 and 0 and a y speed of 5.
        bullets.Clear();
        play.Hold(Keys.Down);
        play.FramesUntil(() => bullets.Count > 0);
        Assert.Equal(new[] { new Vector2(1, 5), new Vector2(-1, 5), new Vector2(0, 5) }, bullets.Select(b => b.velocity));

        // Forcing elapsed13 due turns shotgun mode off on the next frame.
        play.Set("elapsed13", play.Get<float>("delay13"));
        play.Frame();
        Assert.False(play.Get<bool>("shotgunmode"));
    }

    [Fact]
    public void DoublePointsDoublesAKillForItsTime()
    {
        using var play = new Play();
        play.StartLevel();
        play.Drop("elapsed14", "delay14");
        play.StandOn(Assert.Single(play.Get<List<PowerUpDoublePoints>>("powerupdoublepoints")).position);
        // The kill that dropped the pickup scored 1000. With double points on, the next kill
        // scores 2000, for 3000 in all.
        Assert.Equal(1000, play.Points);
        play.Kill(play.Zombies[1]);
        Assert.Equal(3000, play.Points);

        // Forcing elapsed15 due turns doublepoints off.
        play.Set("elapsed15", play.Get<float>("delay15"));
        play.Frame();
        Assert.False(play.Get<bool>("doublepoints"));
    }

    [Fact]
    public void EscapePausesTheSceneAndResumesIt()
    {
        using var play = new Play();
        play.StartLevel();
        // Escape pauses both the scene and the music. Five frames of D then move neither the
        // player nor the first enemy.
        play.Press(Keys.Escape);
        Assert.Equal(GameState.Pause, play.State);
        Assert.Equal(MediaState.Paused, MediaPlayer.State);
        var player = play.Player;
        var enemy = play.Zombies[0].position;
        play.Hold(Keys.D);
        play.Frame(5);
        Assert.Equal(player, play.Player);
        Assert.Equal(enemy, play.Zombies[0].position);

        play.Hold();
        // A second Escape returns to Game and resumes the music, and the enemy moves again during
        // the frames Press runs.
        play.Press(Keys.Escape);
        Assert.Equal(GameState.Game, play.State);
        Assert.Equal(MediaState.Playing, MediaPlayer.State);
        Assert.NotEqual(enemy, play.Zombies[0].position);
    }

    [Fact]
    public void EnterOnTheDeadScreenResetsEverythingForTheMenu()
    {
        using var play = new Play();
        play.StartLevel();
        // A kill, a death and then Enter on the dead screen must bring back the starting points,
        // round, health and delay11, and empty the lists, by the time the menu is open.
        play.Kill(play.Zombies[0]);
        play.Die();
        play.Frame();
        play.Press(Keys.Enter);

        Assert.Equal(GameState.Menu, play.State);
        Assert.Equal(0, play.Points);
        Assert.Equal(1, play.Get<int>("round"));
        Assert.Equal(900, play.Get<int>("pos"));
        Assert.Empty(play.Zombies);
        Assert.Empty(play.Get<List<Blocks>>("blocks"));
        Assert.Empty(play.Get<List<Bullets>>("bullets"));
        Assert.Empty(play.Get<List<DeadBeer>>("deadbeers"));
        Assert.Equal(100f, play.Get<float>("delay11"));
    }

    [Fact]
    public void EnoughPointsOpenTheNextLevelWhichThenStarts()
    {
        using var play = new Play();
        play.StartLevel();
        // 99999 points leaves level 2 locked, while 100000 unlocks it and leaves level 3 locked.
        play.Set("points", 99999);
        play.Frame();
        Assert.True(play.Get<bool>("level2locked"));
        play.Set("points", 100000);
        play.Frame();
        Assert.False(play.Get<bool>("level2locked"));
        Assert.True(play.Get<bool>("level3locked"));

        // After dying and going back to the menu, row 1 now enters its prolog and sets regular.
        play.Die();
        play.Frame();
        play.Press(Keys.Enter);
        play.Press(Keys.Down);
        play.Press(Keys.Enter);
        Assert.Equal(GameState.Prolog, play.State);
        Assert.True(play.Get<bool>("regular"));
    }
}
