using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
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

    public void Dispose()
    {
        Hold();
        Game.Dispose();
    }
}
