using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using WindowsGame2;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace WindowsGame2.Tests;

/// <summary>
/// Game1 created as Program.Main creates it, run one Update and Draw at a time, with the keys
/// held in MonoGame's own keyboard state. Private values are read and set by reflection.
/// </summary>
sealed class Play : IDisposable
{
    static readonly MethodInfo setKeys = typeof(Keyboard).GetMethod("SetKeys", BindingFlags.Static | BindingFlags.NonPublic)!;

    public readonly Game1 Game = new Game1();

    public Play()
    {
        // One Update for each frame, with the real time since the last one.
        Game.IsFixedTimeStep = false;
        Hold();
    }

    public void Frame(int count = 1)
    {
        for (int i = 0; i < count; i++)
            Game.RunOneFrame();
    }

    public void Hold(params Keys[] keys) => setKeys.Invoke(null, new object[] { new List<Keys>(keys) });

    /// <summary>Holds the keys for one frame, then lets go for one.</summary>
    public void Press(params Keys[] keys)
    {
        Hold(keys);
        Frame();
        Hold();
        Frame();
    }

    public void FramesUntil(Func<bool> done, int seconds = 10)
    {
        var end = DateTime.Now.AddSeconds(seconds);
        while (!done())
        {
            Assert.True(DateTime.Now < end, "timed out");
            Frame();
        }
    }

    static FieldInfo Field(string name) => typeof(Game1).GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)!;

    public T Get<T>(string name) => (T)Field(name).GetValue(Game)!;

    public void Set(string name, object value) => Field(name).SetValue(Game, value);

    public GameState State => Get<GameState>("gameState");

    public Vector2 Player
    {
        get => Get<Vector2>("spritePosition");
        set => Set("spritePosition", value);
    }

    public int Points => Get<int>("points");

    public List<Zombie> Zombies => Get<List<Zombie>>("zombies");

    /// <summary>Runs the splash's fade-out from its last step into the menu.</summary>
    public void ToMenu()
    {
        Frame();
        Set("splashscreentransp", 0f);
        Set("splashscreentranspupdown", true);
        FramesUntil(() => State == GameState.Menu);
        Frame();
    }

    /// <summary>Picks the menu row, then Enter through its prolog into the level.</summary>
    public void StartLevel(int row = 0)
    {
        ToMenu();
        for (int i = 0; i < row; i++)
            Press(Keys.Down);
        Press(Keys.Enter);
        Press(Keys.Enter);
        FramesUntil(() => State == GameState.Game);
    }

    /// <summary>Runs frames until the block at the spot breaks; returns the damage frames it showed.</summary>
    public List<int> FramesUntilBroken(Vector2 blockPosition, int seconds = 10)
    {
        var blocks = Get<List<Blocks>>("blocks");
        var block = blocks.Single(b => b.position == blockPosition);
        var frames = new List<int> { block.sourceRectblock };
        FramesUntil(() =>
        {
            if (block.sourceRectblock != frames[^1])
                frames.Add(block.sourceRectblock);
            return !blocks.Contains(block);
        }, seconds);
        return frames;
    }

    /// <summary>Puts the enemy in the line of fire and holds Right until it dies.</summary>
    public void Kill(Zombie zombie)
    {
        Player = new Vector2(200, 600);
        zombie.position = new Vector2(700, 632);
        Hold(Keys.Right);
        FramesUntil(() => !zombie.isVisible);
        Hold();
        Frame();
    }

    /// <summary>Lets the power-up's timer run out, then kills the first enemy, which drops it.</summary>
    public void Drop(string elapsed, string delay)
    {
        Set(elapsed, Get<float>(delay));
        Frame();
        Kill(Zombies[0]);
    }

    /// <summary>Stands the player's centre on the spot.</summary>
    public void StandOn(Vector2 spot)
    {
        Player = spot - new Vector2(32, 32);
        Frame();
    }

    /// <summary>The first enemy touches the player until health runs out.</summary>
    public void Die()
    {
        while (State == GameState.Game)
        {
            Set("elapsed3", Get<float>("delay3"));
            Zombies.First(z => !z.gohometrue).position = Player + new Vector2(32, 32);
            Frame();
        }
    }

    public void Dispose()
    {
        Hold();
        // A song left playing would hand its OpenAL source, still playing, to the next game's song.
        MediaPlayer.Stop();
        Game.Dispose();
    }
}
