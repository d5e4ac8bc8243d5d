/*
 * Plays each job of the game end to end through Play, which drives a real GameWindow by filling
 * its command box and clicking ENTER, then reads the story, place label, stats panel and button
 * row. Most tests first load a Career built for the job, so the starting values are known and the
 * expected money, stats and day can be traced step by step. Tests run one at a time, because the
 * assembly attribute in Play turns off parallel runs and every test shares one save file.
 */
using System; using System.Drawing; using System.IO; using System.Linq; using System.Text.Json; using System.Windows.Forms; using Xunit;
namespace DorriRio.Tests;
/// <summary>One test for each job of the game, played through the real window.</summary>
public class Jobs {
    /// <summary>
    /// The six commands that end the button row at every place the tests visit, after that place's
    /// own commands.
    /// </summary>
    static readonly string[] Basic = { "LOOK", "STATUS", "HELP", "SAVE", "LOAD", "ENGINE" };
    /// <summary>
    /// A fresh window starts in the garage on day one, with E, N and W exits, REST, a picture, the
    /// icon and an engine sound already set.
    /// </summary>
    [Fact] public void Start() {
        using var w = Play.Open();
        Assert.Contains(Play.All<Label>(w), l => l.Text.StartsWith("JACE'S RACE TO McLAREN"));
        Assert.Equal("GARAGE", Play.Place(w));
        Assert.StartsWith("THE GARAGE — DAY ONE", Play.Story(w));
        Assert.StartsWith("DAY 1\n", Play.Stats(w));
        Assert.Equal(new[] { "E", "N", "W", "REST" }.Concat(Basic), Play.Buttons(w));
        Assert.NotNull(Play.Find<PictureBox>(w).Image);
        using var icon = new Icon(Path.Combine(AppContext.BaseDirectory, "Jace.ico"));
        // The window icon is matched to Jace.ico by comparing one pixel of each bitmap, not by
        // comparing the Icon objects.
        Assert.Equal(icon.ToBitmap().GetPixel(8, 8), w.Icon.ToBitmap().GetPixel(8, 8));
        Assert.NotNull(Play.Sound(w));
    }
    [Fact] public void StartKeepsTheInputAndButtonsClearOfTheSidePanel() {
        using var w = Play.Open();
        var side = Play.Find<Panel>(w, p => p.Dock == DockStyle.Right);
        // Each text box and button is mapped to the screen and back into window client
        // coordinates. It must not overlap the right-docked panel, and the control's text names
        // any control that fails.
        Assert.All(Play.All<Control>(w).Where(c => c is TextBox or Button), c => Assert.False(w.RectangleToClient(c.RectangleToScreen(c.ClientRectangle)).IntersectsWith(side.Bounds), c.Text));
    }
    [Fact] public void Explore() {
        using var w = Play.Open();
        var box = Play.Find<TextBox>(w); box.Text = "e";
        // Calls the protected OnKeyDown through reflection with Enter, so the key path is tested
        // as well as the ENTER button that Play.Type clicks; the lowercase e still moves east into
        // the workshop.
        typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!.Invoke(box, new object[] { new KeyEventArgs(Keys.Enter) });
        Assert.Contains("Tools cover every surface.", Play.Story(w));
        Assert.Equal(new[] { "WORK", "REPAIR", "UPGRADE", "W" }.Concat(Basic), Play.Buttons(w));
        // Captures the workshop buttons before moving, so the next check can show that leaving
        // disposes the old row instead of reusing it.
        var shown = Play.All<Button>(Play.Find<FlowLayoutPanel>(w)).ToArray();
        shown.First(b => b.Text == "W").PerformClick();
        Assert.All(shown, b => Assert.True(b.IsDisposed, b.Text));
        // A loop through every place using both short and long direction words, ending back in the
        // garage; each step checks the place label.
        foreach (var (step, place) in new[] { ("N", "GYM"), ("SOUTH", "GARAGE"), ("WEST", "CIRCUIT"), ("W", "PADDOCK"), ("NORTH", "SPONSOR OFFICE"), ("S", "PADDOCK"), ("EAST", "CIRCUIT"), ("E", "GARAGE") }) { Play.Type(w, step); Assert.Equal(place, Play.Place(w)); }
        // South has no exit from the garage, and neither this refusal nor LOOK moves Jace.
        Assert.Contains("You cannot travel that way from here.", Play.Type(w, "S"));
        Assert.Contains("The battered race car", Play.Type(w, "LOOK"));
        Assert.Equal("GARAGE", Play.Place(w));
    }
    [Fact] public void Information() {
        using var w = Play.Open();
        Assert.Contains("Explore with N, S, E, W and LOOK.", Play.Type(w, "HELP"));
        Assert.Contains("DAY 1: $1000, skill 0, fitness 70, reputation 0, car 30, trophies 0, races 0.", Play.Type(w, "STATUS"));
        Assert.Contains("Jace has earned 0 podium trophies.", Play.Type(w, "TROPHIES"));
        Assert.Contains("Jace isn't sure what to do.", Play.Type(w, "FLY"));
        // A blank command adds nothing to the story.
        Assert.Equal("", Play.Type(w, "  "));
    }
    [Fact] public void Workshop() {
        // Trace: $1250 + $350 from WORK = $1600, minus $1200 for UPGRADE = $400, minus $400 for
        // REPAIR = $0. The three jobs move the day from 1 to 4.
        using var w = Play.Open(new Career { Location = "Workshop", Money = 1250 });
        Assert.Contains("earns $350", Play.Type(w, "WORK"));
        Assert.Contains("improved brakes", Play.Type(w, "UPGRADE"));
        Assert.Contains("Car condition: 100/100", Play.Type(w, "REPAIR"));
        Assert.StartsWith("DAY 4\n", Play.Stats(w));
        Assert.Equal(new[] { "$0", "100/100", "2/100" }, new[] { "Cash", "Car", "Reputation" }.Select(s => Play.Stat(w, s)));
    }
    [Fact] public void GymAndRest() {
        // $150 and fitness 25 are the lowest values TRAIN accepts. Training takes all the cash and
        // lowers fitness by 7, from 25 to 18, then REST raises it by 23 to 41. Each of the two
        // actions moves the day on by one, to 3.
        using var w = Play.Open(new Career { Location = "Gym", Money = 150, Fitness = 25 });
        Assert.Contains("improve skill to 8", Play.Type(w, "TRAIN"));
        Assert.Equal(new[] { "$0", "8/100", "18/100", "1" }, new[] { "Cash", "Skill", "Fitness", "Training" }.Select(s => Play.Stat(w, s)));
        Assert.Contains("Fitness is now 41.", Play.Type(w, "REST"));
        Assert.StartsWith("DAY 3\n", Play.Stats(w));
    }
    [Fact] public void Race() {
        // Car 45, fitness 35 and $200 are RACE's minimums. The test accepts any of the five
        // outcome lines, so only cash, race count and day are fixed: cash ends at $0 whatever the
        // outcome.
        using var w = Play.Open(new Career { Location = "Circuit", Money = 200, Car = 45, Fitness = 35 });
        var told = Play.Type(w, "RACE");
        Assert.Contains(new[] { "VICTORY!", "PODIUM!", "A hard-fought finish", "No prize today.", "CRASH!" }, told.Contains);
        Assert.Equal(new[] { "$0", "1" }, new[] { "Cash", "Races" }.Select(s => Play.Stat(w, s)));
        Assert.StartsWith("DAY 2\n", Play.Stats(w));
    }
    [Fact] public void Hospital() {
        // In hospital only WAIT is offered, moves are refused and STATUS does not pass a day.
        // Recovery 2 takes two WAITs: the first leaves one day, and the second discharges Jace to
        // the garage with fitness raised from 12 to 46. After that, WAIT just passes a day.
        using var w = Play.Open(new Career { Location = "Hospital", Hospital = true, Recovery = 2, Fitness = 12 });
        Assert.Equal(new[] { "WAIT" }.Concat(Basic), Play.Buttons(w));
        Assert.Contains("Jace is recovering in the hospital.", Play.Type(w, "E"));
        Assert.Contains("DAY 1:", Play.Type(w, "STATUS"));
        Assert.Equal("HOSPITAL", Play.Place(w));
        Assert.Contains("1 days remain.", Play.Type(w, "WAIT"));
        var told = Play.Type(w, "WAIT");
        Assert.Contains("The doctors finally clear Jace for discharge.", told);
        Assert.Contains("Jace returns home to the garage.", told);
        Assert.Equal("46/100", Play.Stat(w, "Fitness"));
        Assert.Equal("GARAGE", Play.Place(w));
        Assert.Contains("A day passes.", Play.Type(w, "WAIT"));
    }
    [Fact] public void Sponsor() {
        // Reputation 25 is the lowest a sponsor accepts. Signing adds $3,000 once, and the second
        // try leaves cash at $3,000.
        using var w = Play.Open(new Career { Location = "Sponsor Office", Money = 0, Reputation = 25 });
        Assert.Contains("provides $3,000!", Play.Type(w, "SPONSOR"));
        Assert.Contains("You already have a sponsor.", Play.Type(w, "SPONSOR"));
        Assert.Equal(new[] { "$3,000", "Signed" }, new[] { "Cash", "Sponsor" }.Select(s => Play.Stat(w, s)));
    }
    [Fact] public void PaddockToTheAudition() {
        // Trophies 4, reputation 75, skill 80 and fitness 60 are the audition's minimums, and they
        // also clear the scout and invitation steps.
        using var w = Play.Open(new Career { Location = "Paddock", Trophies = 4, Reputation = 75, Skill = 80, Fitness = 60 });
        Assert.Contains("shakes Jace's hand", Play.Type(w, "TALK TO SCOUT"));
        Assert.Contains("An invitation arrives", Play.Type(w, "INVITATION"));
        var boxShown = false;
        using var timer = new Timer { Interval = 100 };
        // AUDITION opens a form titled Victory!. This timer polls the open forms every 100 ms,
        // closes that form and records that it appeared, so the command can finish.
        timer.Tick += (_, _) => { var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Victory!"); if (box != null) { boxShown = true; box.Close(); } };
        timer.Start();
        Assert.Contains("YOU WIN!", Play.Type(w, "AUDITION"));
        Assert.True(boxShown);
        Assert.Contains("already complete", Play.Type(w, "AUDITION"));
    }
    [Fact] public void SaveAndLoad() {
        // Every property differs from its default, so any value that SAVE drops or LOAD misses
        // changes the result.
        var career = new Career { Location = "Paddock", Day = 9, Money = 4321, Skill = 55, Fitness = 66, Reputation = 44, Car = 77, Races = 8, Trophies = 3, Trainings = 5, Recovery = 2, Sponsor = true, Scout = true, Invitation = true, Hospital = true, Complete = true };
        using var w = Play.Open(career);
        var stats = Play.Stats(w);
        Assert.Contains("Career saved successfully.", Play.Type(w, "SAVE"));
        // The file must match the default JsonSerializer output for the same career exactly.
        Assert.Equal(JsonSerializer.Serialize(career), File.ReadAllText(Play.SaveFile));
        Play.Type(w, "WAIT");
        // LOAD after a WAIT must bring back exactly the stats read before saving, and it describes
        // the paddock again.
        Assert.Contains("Drivers and engineers mingle.", Play.Type(w, "LOAD"));
        Assert.Equal(stats, Play.Stats(w));
    }
    [Fact] public void Engine() {
        using var w = Play.Open();
        var first = Play.Sound(w);
        Play.Type(w, "ENGINE");
        Assert.NotNull(Play.Sound(w));
        // ENGINE replaces the sound object with a new instance instead of keeping the one made at
        // start.
        Assert.NotSame(first, Play.Sound(w));
    }
}
