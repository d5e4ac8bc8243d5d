using System; using System.IO; using System.Linq; using System.Reflection; using System.Text.Json; using System.Windows.Forms; using Xunit;
[assembly: CollectionBehavior(DisableTestParallelization = true)]
namespace DorriRio.Tests;
/// <summary>
/// Plays the real GameWindow as a player does: types into its command box, presses ENTER and
/// reads the story, location line, stats panel and buttons. The save file goes to a temporary
/// folder, because under Mono LocalApplicationData follows XDG_DATA_HOME.
/// </summary>
static class Play {
    static Play() => Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName);
    public static string SaveFile => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TorvaNix", "career.json");
    public static GameWindow Open() { var w = new GameWindow(); w.Show(); Application.DoEvents(); return w; }
    public static GameWindow Open(Career career) { var w = Open(); Load(w, career); return w; }
    public static void Load(GameWindow w, Career career) { Directory.CreateDirectory(Path.GetDirectoryName(SaveFile)!); File.WriteAllText(SaveFile, JsonSerializer.Serialize(career)); Type(w, "LOAD"); }
    public static T Find<T>(Control root, Func<T, bool>? match = null) where T : Control => All<T>(root).First(c => match?.Invoke(c) ?? true);
    public static System.Collections.Generic.IEnumerable<T> All<T>(Control root) where T : Control => root.Controls.Cast<Control>().SelectMany(c => (c is T t ? new[] { t } : new T[0]).Concat(All<T>(c)));
    /// <summary>Types the command and presses ENTER, then returns only what it added to the story.</summary>
    public static string Type(GameWindow w, string command) { var before = Story(w).Length; Find<TextBox>(w).Text = command; Find<Button>(w, b => b.Text == "ENTER").PerformClick(); return Story(w).Substring(before); }
    public static string Story(GameWindow w) => Find<RichTextBox>(w).Text;
    public static string Place(GameWindow w) => Find<Label>(w, l => l.Text.StartsWith("  ")).Text.Trim();
    public static string Stats(GameWindow w) => Find<Label>(w, l => l.Text.StartsWith("DAY ")).Text;
    public static string Stat(GameWindow w, string name) => Stats(w).Split('\n').First(l => l.StartsWith(name)).Substring(13);
    public static string[] Buttons(GameWindow w) => All<Button>(Find<FlowLayoutPanel>(w)).Select(b => b.Text).ToArray();
    public static object? Sound(GameWindow w) => typeof(GameWindow).GetField("sound", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(w);
}
