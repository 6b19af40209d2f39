/*
 * Checks the rules the gameplay jobs depend on, either by calling Game1's members directly or by
 * staging one enemy in a started level. The rules covered are RandomNext's range, an enemy wearing
 * a block down, enemy health and spawn spots by level and round, and the coin tiers.
 */
using System.Reflection;
using Microsoft.Xna.Framework;

namespace WindowsGame2.Tests;

/// <summary>The rules the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void RandomNextStaysBelowMaxAndRefusesMinAboveMax()
    {
        // RandomNext is private and static, so it is called by reflection. 2000 draws with (1, 5)
        // must give every value from 1 to 4 and never 5, and the throw for min above max arrives
        // wrapped in TargetInvocationException.
        var next = typeof(Game1).GetMethod("RandomNext", BindingFlags.Static | BindingFlags.NonPublic)!;
        var seen = Enumerable.Range(0, 2000).Select(_ => (int)next.Invoke(null, new object[] { 1, 5 })!).ToHashSet();
        Assert.Equal(new[] { 1, 2, 3, 4 }, seen.Order());
        var refused = Assert.Throws<TargetInvocationException>(() => next.Invoke(null, new object[] { 5, 1 }));
        Assert.IsType<ArgumentOutOfRangeException>(refused.InnerException);
    }

    [Fact]
    public void AnEnemyChewsABlockThroughItsFramesAndBreaksIt()
    {
        using var play = new Play();
        play.StartLevel();
        play.Player = new Vector2(1008, 600);
        var zombie = play.Zombies[0];
        // The enemy starts by the block and targets the player below it. It wears the block
        // through the same frames bullets do, the break scores nothing, and the enemy ends above y
        // 425.
        zombie.position = new Vector2(1040, 385);
        zombie.target = play.Player;
        Assert.Equal(new[] { 0, 50, 100, 150, 200 }, play.FramesUntilBroken(new Vector2(1015, 400), 30));
        Assert.Equal(0, play.Points);
        Assert.True(zombie.position.Y < 425);
    }

    [Fact]
    public void EnemyHealthGrowsWithLevelAndRoundAndRegularSparesTheLeftEdge()
    {
        using var play = new Play();
        play.StartLevel();
        string[] levels = { "recurit", "regular", "hardened", "veteran" };
        for (int level = 1; level <= 4; level++)
        {
            foreach (var name in levels)
                play.Set(name, name == levels[level - 1]);
            foreach (int round in new[] { 1, 5 })
            {
                play.Set("round", round);
                play.Zombies.Clear();
                play.Game.makedrunkies(100);
                Assert.Equal(100, play.Zombies.Count);
                // Health must equal level plus round times 0.1 times level; for level 3 in round 5
                // that is 3 + 1.5 = 4.5. Of the four levels, only regular never spawns an enemy at
                // x -100.
                Assert.All(play.Zombies, z => Assert.Equal(level + round * 0.1 * level, z.zombiehp, 6));
                Assert.Equal(level != 2, play.Zombies.Any(z => z.position.X == -100));
            }
        }
    }

    [Fact]
    public void EveryCoinRollMakesACoinOfItsTier()
    {
        using var play = new Play();
        play.StartLevel();
        var moneys = play.Get<List<Money>>("moneys");
        // With 1000 rolls, each tier of 50, 100 and 200 appears, and every coin carries its tier's
        // texture.
        play.Game.makemoney(1000);
        Assert.Equal(1000, moneys.Count);
        Assert.All(moneys, m => Assert.Equal(m.worth switch { 50 => "guld1", 100 => "guld2", _ => "guld3" }, m.texture.Name));
        Assert.Equal(new[] { 50, 100, 200 }, moneys.Select(m => m.worth).Distinct().Order());
    }
}
