/*
 * Checks that each action refuses when one requirement is short, that a refusal leaves every stat
 * as it was, and that LOAD survives a missing or unreadable save file. Most cases set a single
 * value one below its minimum, so together with the passing cases in Jobs they pin each threshold
 * exactly. All refusal cases in a test share one window, and each case writes its career to the
 * save file and loads it first.
 */
using System.IO; using Xunit;
namespace DorriRio.Tests;
/// <summary>The refusals, thresholds and error paths that the jobs rest on.</summary>
public class Rules {
    /// <summary>
    /// Each case loads a full career, so nothing carries over from the case before. Comparing the
    /// whole stats text before and after proves that a refusal passes no day and spends nothing.
    /// </summary>
    static void Refuses(params (Career career, string command, string told)[] cases) {
        using var w = Play.Open();
        foreach (var (career, command, told) in cases) {
            Play.Load(w, career); var stats = Play.Stats(w);
            Assert.Contains(told, Play.Type(w, command));
            Assert.Equal(stats, Play.Stats(w));
        }
    }
    /// <summary>
    /// Boundaries: repair $399, upgrade $1,199 and training $149 are one short. Training fitness 24
    /// gets the same $150 message. Car 44, fitness 34 or $199 all get the car-condition message for
    /// RACE. A completed career cannot race, and a sponsor needs reputation 25.
    /// </summary>
    [Fact] public void RefusesShortMoneyFitnessCarOrPlace() => Refuses(
        (new Career(), "WORK", "You need to visit the Workshop first."), (new Career { Location = "Workshop" }, "REST", "Rest at home or at the gym."),
        (new Career { Location = "Workshop", Money = 399 }, "REPAIR", "Repairs require $400."), (new Career { Location = "Workshop", Money = 1199 }, "UPGRADE", "Upgrades require $1,200."),
        (new Career { Location = "Workshop", Money = 5000, Car = 100 }, "REPAIR", "already in perfect condition"), (new Career { Location = "Workshop", Money = 5000, Car = 100 }, "UPGRADE", "already at its best"),
        (new Career { Location = "Gym", Money = 149 }, "TRAIN", "Training requires $150"), (new Career { Location = "Gym", Fitness = 24 }, "TRAIN", "Training requires $150"),
        (new Career { Location = "Circuit", Car = 44 }, "RACE", "You need car condition 45"), (new Career { Location = "Circuit", Car = 100, Fitness = 34 }, "RACE", "You need car condition 45"),
        (new Career { Location = "Circuit", Car = 100, Money = 199 }, "RACE", "You need car condition 45"), (new Career { Location = "Circuit", Car = 100, Complete = true }, "RACE", "already concluded"),
        (new Career { Location = "Sponsor Office", Reputation = 24 }, "SPONSOR", "Sponsors want a reputation of at least 25."));
    /// <summary>
    /// The scout needs two trophies and reputation 35, and refuses a second meeting. An invitation
    /// needs the scout, reputation 60 and skill 65. The audition first needs an invitation and
    /// fitness 60, then skill 80, reputation 75 and four trophies, or Jace is told to return
    /// stronger.
    /// </summary>
    [Fact] public void PaddockThresholds() => Refuses(
        (new Career { Location = "Paddock", Trophies = 1, Reputation = 35 }, "TALK TO SCOUT", "at least two podium trophies"), (new Career { Location = "Paddock", Trophies = 2, Reputation = 34 }, "TALK TO SCOUT", "at least two podium trophies"),
        (new Career { Location = "Paddock", Scout = true }, "TALK TO SCOUT", "The scout knows Jace."),
        (new Career { Location = "Paddock", Reputation = 60, Skill = 65 }, "INVITATION", "requires meeting the scout"), (new Career { Location = "Paddock", Scout = true, Reputation = 59, Skill = 65 }, "INVITATION", "requires meeting the scout"),
        (new Career { Location = "Paddock", Scout = true, Reputation = 60, Skill = 64 }, "INVITATION", "requires meeting the scout"),
        (new Career { Location = "Paddock", Fitness = 100 }, "AUDITION", "You need an invitation"), (new Career { Location = "Paddock", Invitation = true, Fitness = 59 }, "AUDITION", "You need an invitation"),
        (new Career { Location = "Paddock", Invitation = true, Fitness = 60, Skill = 79, Reputation = 75, Trophies = 4 }, "AUDITION", "return stronger"),
        (new Career { Location = "Paddock", Invitation = true, Fitness = 60, Skill = 80, Reputation = 74, Trophies = 4 }, "AUDITION", "return stronger"),
        (new Career { Location = "Paddock", Invitation = true, Fitness = 60, Skill = 80, Reputation = 75, Trophies = 3 }, "AUDITION", "return stronger"));
    /// <summary>
    /// The save file already exists from opening with day 7. Deleting it and then writing broken
    /// JSON each make LOAD fail, and the career stays on day 7.
    /// </summary>
    [Fact] public void LoadWithNoFileOrADamagedFileKeepsTheCareer() {
        using var w = Play.Open(new Career { Day = 7 });
        File.Delete(Play.SaveFile);
        Assert.Contains("No saved career found.", Play.Type(w, "LOAD"));
        File.WriteAllText(Play.SaveFile, "{ damaged");
        Assert.Contains("Load failed: ", Play.Type(w, "LOAD"));
        Assert.StartsWith("DAY 7\n", Play.Stats(w));
    }
}
