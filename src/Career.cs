namespace DorriRio;
/// <summary>
/// The whole career state. Every value is a public property so SAVE and LOAD write and read it
/// as JSON. The car starts worn out below the 45 that RACE needs; the rules live in GameWindow.
/// </summary>
sealed class Career {
    public string Location { get; set; } = "Garage";
    public int Day { get; set; } = 1; public int Money { get; set; } = 1000; public int Skill { get; set; } public int Fitness { get; set; } = 70;
    public int Reputation { get; set; } public int Car { get; set; } = 30; public int Races { get; set; } public int Trophies { get; set; } public int Trainings { get; set; } public int Recovery { get; set; }
    public bool Sponsor { get; set; } public bool Scout { get; set; } public bool Invitation { get; set; } public bool Hospital { get; set; } public bool Complete { get; set; }
}
