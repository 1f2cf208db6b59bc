/*
 * Plays the game through Program's scene and commands, advancing time with Engine.Run and checking
 * label texts, menu and panel flags and counts of live scripts. Every test first calls
 * Program.Build, which loads a fresh scene and plays one frame, and time then advances in whole
 * 0.02 s frames. The assertions expect a start of $100 and 5 health, a first wave of 10 enemies
 * and $10 for each kill.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using Xunit;

// The scripts keep static state, so the tests run one at a time; none leaves a menu open.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Only spawned copies are counted, since the enemy prefabs are never in the scene.
    /// </summary>
    static int Enemies() => Program.Count<EnemyMovement>();

    [Fact]
    public void WavesComeAfterTheDelayAndGrow()
    {
        Program.Build();
        // 4.9 s is 245 frames: no enemy is alive yet, but all ten of the first wave are 2.5 s
        // later, and the second wave has 14 alive 3.5 s after the label reads 2.
        Engine.Run(4.9f);
        Assert.Equal(0, Enemies());
        Engine.Run(2.5f);
        Assert.Equal(10, Enemies());
        Engine.Run(12f);
        Assert.Equal("2", Program.WaveLabel.text);
        Engine.Run(3.5f);
        Assert.Equal(14, Enemies());
    }

    [Theory]
    [InlineData(6, false)]
    [InlineData(11, true)]
    public void LaterWavesAddSpeedThenHeavyEnemies(int wave, bool heavy)
    {
        Program.Build();
        // currentWave is set directly so spawning starts at a later wave; live enemies are then
        // sampled every 0.2 s for 20 s, by the names Instantiate copies from the prefabs.
        Program.Set(Program.Spawner, ("currentWave", wave));
        var seen = new HashSet<string>();
        for (int i = 0; i < 100; i++)
        {
            Engine.Run(0.2f);
            foreach (var enemy in UnityEngine.Object.FindObjectsOfType<EnemyMovement>())
            {
                seen.Add(enemy.gameObject.name);
            }
        }
        Assert.Contains("Speed", seen);
        Assert.Equal(heavy, seen.Contains("Heavy"));
    }

    [Fact]
    public void EachEnemyThatReachesThePathsEndCostsOneHealthDownToZero()
    {
        Program.Build();
        Engine.Run(7.5f);
        for (int i = 0; i < 20; i++)
        {
            // With no turret every enemy escapes, each costing one health: with 7 of 10 left the
            // label reads 5 - 3 = 2, and from the fifth escape on it stays 0.
            Assert.Equal(Math.Max(0, 5 - (10 - Enemies())).ToString(), Program.HealthLabel.text);
            Engine.Run(0.5f);
        }
        Assert.Equal(0, Enemies());
        Assert.Equal("0", Program.HealthLabel.text);
    }

    [Fact]
    public void TileTakesItsHoverColourUnderTheMouse()
    {
        Program.Build();
        var sr = Program.Tiles[0].GetComponent<SpriteRenderer>();
        var own = sr.color;
        // Do sends OnMouseEnter and then OnMouseExit through SendMessage, so the colour before
        // hovering must come back afterwards.
        Program.Do("hover 0");
        Assert.Equal(Program.Hover, sr.color);
        Program.Do("leave 0");
        Assert.Equal(own, sr.color);
    }

    [Fact]
    public void BuyMenuPlacesOneTurretOnTheClickedTileWhenPaid()
    {
        Program.Build();
        Program.Do("click 1");
        // With $100 the sniper is refused yet the menu still closes; the fifty then costs $50 and
        // its copy lands on tile 0's position.
        Program.Do("sniper");
        Assert.Equal(0, Program.Count<TurretScript>());
        Assert.Equal("$100", Program.MoneyLabel.text);
        Assert.False(Program.BuyMenu.activeSelf);
        Program.Do("click 1");
        Program.Do("cancel");
        Assert.False(Program.BuyMenu.activeSelf);

        Program.Do("click 0");
        Assert.True(Program.BuyMenu.activeSelf);
        Program.Do("buy");
        var turret = Assert.Single(UnityEngine.Object.FindObjectsOfType<TurretScript>());
        Assert.Equal(Program.Tiles[0].transform.position, turret.transform.position);
        Assert.Equal("$50", Program.MoneyLabel.text);
        Assert.False(Program.BuyMenu.activeSelf);
    }

    [Fact]
    public void TurretKillsPayTheirWorth()
    {
        Program.Build();
        // Enough health that every enemy that escapes is counted.
        LevelManager.main.health = 20;
        Program.Do("click 0");
        Program.Do("buy");
        Engine.Run(17f);
        // Health lost counts escapes and the rest of the ten were killed: health 17 means 3
        // escaped and 7 killed, so the label should read 50 + 7 times 10 = $120.
        int kills = 10 - (20 - LevelManager.main.health);
        Assert.True(kills > 0);
        Assert.Equal("$" + (50 + 10 * kills), Program.MoneyLabel.text);
    }

    // bps holds the seconds between shots.
    static float SecondsBetweenShots(string turret) => (float)typeof(TurretScript).GetField("bps", BindingFlags.NonPublic | BindingFlags.Instance)
        .GetValue(Array.Find(UnityEngine.Object.FindObjectsOfType<TurretScript>(), t => t.gameObject.name == turret));

    [Fact]
    public void BuiltTileOpensItsTypesUpgradeAndAPaidUpgradeDoublesTheFireRate()
    {
        Program.Build();
        // 100 plus 200 gives $300, which the sniper, the fifty and one $50 upgrade spend down to
        // $0; the second upgrade, with nothing left, changes neither money nor bps but still
        // closes the menu.
        LevelManager.main.InceaseMoney(200);
        Program.Do("click 1");
        Program.Do("sniper");
        Program.Do("click 0");
        Program.Do("buy");
        // Clicking a built tile opens the upgrade menu showing the panel and price for that tile's
        // turret type.
        Program.Do("click 1");
        Assert.True(Program.SniperPanel.activeSelf);
        Assert.Equal("$200", Program.CostLabel.text);
        Program.Do("click 0");
        Assert.True(Program.UpMenu.activeSelf);
        Assert.True(Program.FiftyPanel.activeSelf);
        Assert.False(Program.SniperPanel.activeSelf);
        Assert.Equal("$50", Program.CostLabel.text);

        Program.Do("upgrade");
        Assert.Equal("$0", Program.MoneyLabel.text);
        Assert.Equal(0.5f, SecondsBetweenShots("Fifty"));
        Assert.False(Program.UpMenu.activeSelf);
        Program.Do("click 0");
        Program.Do("upgrade");
        Assert.Equal("$0", Program.MoneyLabel.text);
        Assert.Equal(0.5f, SecondsBetweenShots("Fifty"));
        Assert.False(Program.UpMenu.activeSelf);
    }
}
