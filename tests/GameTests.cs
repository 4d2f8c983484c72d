/*
 * Checks The Game Through Program.Play With One Scene Per Test: xUnit Builds A New GameTests For
 * Each Fact, So The Field Initializer Lays Out A Fresh Scene, And Console Output Goes To log So
 * Messages Written To The Console Can Be Checked.
 */
using UnityEngine;
using Xunit;

public class GameTests
{
    private readonly P2 champion = Program.LayOut();
    private readonly StringWriter log = new();

    public GameTests() => Console.SetOut(log);

    /// <summary>
    /// Runs Every Line In Order And Returns Only The Last Line's Report.
    /// </summary>
    private string Play(params string[] lines) => lines.Aggregate("", (_, line) => Program.Play(champion, line));

    /// <summary>
    /// Before Any Turn A Move Key Leaves The Hero In Place, And The Effect Text Is Still Null, So
    /// The Report Shows Nothing Between Its Bars.
    /// </summary>
    [Fact]
    public void StartUp() =>
        Assert.Equal("(0, 0) | Energy 100/100 |  | item cards 0", Play("w"));

    [Fact]
    public void Moving()
    {
        Assert.StartsWith("(0, 0) | Energy 100/100", Play("turn", "a")); //The Wall Blocks
        Assert.StartsWith("(0, -0.5) | Energy 95/100", Play("s"));
        Assert.Equal(0, champion.GetComponent<Animator>().integers["direction"]);
        Assert.StartsWith("(0.5, 0) | Energy 85/100", Play("d", "w", "w")); //No Fourth Move
        // Sets Energy Directly, Below What One Move Took In The Steps Above (100 To 95).
        champion.energy = 4;
        Assert.StartsWith("(0.5, 0) | Energy 4/100", Play("end", "turn", "a"));
    }

    [Fact]
    public void Bleed()
    {
        Assert.StartsWith("(0, 1) | Energy 85/100 | Bleed 1", Play("turn", "w", "w"));
        Assert.StartsWith("(0, 1) | Energy 80/100", Play("end", "turn"));
        Play("s", "w");
        Assert.StartsWith("(0, 1) | Energy 55/100", Play("end", "turn"));
    }

    [Fact]
    public void Poison()
    {
        Play("turn", "d", "d");
        champion.PoisionServerRpc();
        Assert.Contains("Energy 80/80", Play("x"));
    }

    [Fact]
    public void Sleep()
    {
        Assert.EndsWith("Sleep 1 | item cards 0", Play("turn", "s", "s"));
        Assert.StartsWith("(0, -0.5) | Energy 85/100 | Bleed 0 Poison 0 Sleep 0", Play("w", "end", "turn", "w"));
    }

    [Fact]
    public void Mob()
    {
        Assert.Equal("(1.5, 0) | Energy 65/90 | Bleed 0 Poison 1 Sleep 0 | item cards 1", Play("turn", "d", "d", "d"));
        // The Card Spawned Last Is The Scene's Last Object And Sits Where The Mob Box Is.
        Assert.Equal(new Vector2(1.5f, 0), (Vector2)Engine.Scene.Last().transform.position);
        Assert.DoesNotContain("You Lose", log.ToString());
        champion.ReduceEnergyServerRpc(65);
        Assert.Contains("You Lose !!!", log.ToString());
    }

    [Fact]
    public void Rooms()
    {
        Play("x", "turn");
        Assert.Equal("WIN", log.ToString().Trim());
        Play("w", "w", "w");
        // Empties The Log So The Next Assertion Sees Only Output From The Lines After It.
        log.GetStringBuilder().Clear();
        Play("x", "end", "turn", "s");
        Assert.Empty(log.ToString());
        Play("x");
        Assert.Contains("WIN", log.ToString());
    }
}
