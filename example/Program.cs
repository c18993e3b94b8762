// The start: plays Unity's part for the main menu. Sets the build settings, screen and data folder, builds the
// MainMenu scene on each load, reads typed commands, hands them to the game as a player's input, steps frames and
// prints what the game's objects now show.
using System;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the main menu from typed commands. Main resets Host with a temporary data folder, sets
/// the screen, registers the scenes, loads MainMenu and steps frames before the first report. Each
/// command picks a button from MainMenuScene.Current and clicks it through Click, which checks that
/// the button is shown. Unless the click was refused, the loop then steps frames, prints any movies
/// and exceptions recorded since the command began, and prints the state through Show. The static
/// flag notShown carries Click's refusal back to the loop.
/// </summary>
static class ExampleProgram
{
    const int FramesPerCommand = 90;
    /// <summary>
    /// Reset before every command and set by Click when it refuses; when set, the loop skips
    /// stepping and printing.
    /// </summary>
    static bool notShown;

    static void Main(string[] args)
    {
        Host.Reset(Path.Combine(Path.GetTempPath(), "science-game-example"));
        Host.SetScreen(1024, 768, 160f);
        MainMenuScene.Register();

        SceneManager.LoadScene("MainMenu");
        // Stepping before the first Show lets the freshly loaded menu run its frames before its
        // state is printed.
        Host.Step(FramesPerCommand);
        Console.WriteLine("Main menu started. Type 'help' for the commands.");
        Show();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Runs of spaces are dropped; only the first two words are used.
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            string arg = words.Length > 1 ? words[1] : null;
            int frames = FramesPerCommand;
            // These counts are taken before the command, so the Skip calls below print only what
            // this command added.
            int errors = Host.Exceptions.Count, movies = Host.PlayedMovies.Count;
            notShown = false;
            // m is read again for each command, so after a return to the menu the next command
            // uses the new build.
            var m = MainMenuScene.Current;
            switch (words[0].ToLowerInvariant())
            {
                case "help":
                    Console.WriteLine("left | right | play N | info | parents | section tips|activities|journal | activity N | language | award | stickers | back | step N | quit");
                    continue;
                case "quit":
                case "exit":
                    return;
                case "left": Click(m.LeftButton); break;
                case "right": Click(m.RightButton); break;
                case "play":
                    // Picks the set whose section equals the manager's current section;
                    // GameButtons is indexed by that same section.
                    var set = m.ActivitySets.First(a => a != null && a.section == m.Manager.currentSubMenu);
                    var games = m.GameButtons[(int)set.section];
                    // A bare "play" plays game 0, while "play 5" prints "play: 0..2" and clicks
                    // nothing.
                    int game = Number(arg, 0);
                    if (game < 0 || game >= games.Length) { Console.WriteLine("play: 0.." + (games.Length - 1)); continue; }
                    Click(games[game]);
                    break;
                case "info": Click(m.InfoButton); break;
                case "parents": Click(m.ParentsButton); break;
                case "section":
                    string[] sections = { "tips", "activities", "journal" };
                    // A name or a number both work: "section journal" and "section 2" give 2. A
                    // missing argument becomes "", so both lookups yield -1 and the command is
                    // rejected.
                    int sec = Array.IndexOf(sections, (arg ?? "").ToLowerInvariant());
                    if (sec < 0) sec = Number(arg, -1);
                    if (sec < 0 || sec >= m.SectionButtons.Length) { Console.WriteLine("section: tips, activities or journal"); continue; }
                    Click(m.SectionButtons[sec]);
                    break;
                case "activity":
                    int act = Number(arg, -1);
                    if (act < 0 || act >= m.ActivityButtons.Length) { Console.WriteLine("activity: 0.." + (m.ActivityButtons.Length - 1)); continue; }
                    Click(m.ActivityButtons[act]);
                    break;
                case "language": Click(m.LanguageButton); break;
                case "award":
                    var journal = Journal(m);
                    if (journal == null) { Console.WriteLine("award: open the parents' journal first"); continue; }
                    var data = new PointerEventData(EventSystem.current);
                    // Press and release go straight to the award button, without Click's check
                    // that it is shown.
                    journal.awardButton.OnPointerDown(data);
                    journal.awardButton.OnPointerUp(data);
                    break;
                case "stickers":
                    var j = Journal(m);
                    // The journal's own sticker book button is used while a journal is under the
                    // parents' content, and the menu's otherwise.
                    Click(j != null ? j.transform.Find("StickerBookButton").GetComponent<Button>() : m.StickerBookButton);
                    break;
                case "back": Click(m.PersistentUI.backButton.GetComponent<Button>()); break;
                // A bare "step" advances 1 frame and clicks nothing.
                case "step": frames = Number(arg, 1); break;
                default:
                    Console.WriteLine("unknown command '" + words[0] + "' (help lists them)");
                    continue;
            }
            if (notShown) continue;
            Host.Step(frames);
            foreach (var movie in Host.PlayedMovies.Skip(movies)) Console.WriteLine("movie: " + movie);
            // With EXAMPLE_TRACE set to any value, the full exception including its stack is
            // printed instead of just its message.
            foreach (var e in Host.Exceptions.Skip(errors)) Console.WriteLine("error: " + (Environment.GetEnvironmentVariable("EXAMPLE_TRACE") != null ? e.ToString() : e.Message));
            Show();
        }
    }

    /// <summary>
    /// A null or non-numeric argument gives the fallback.
    /// </summary>
    static int Number(string s, int fallback) => int.TryParse(s, out var n) ? n : fallback;

    static void Click(Button button)
    {
        if (button == null) return;
        Canvas canvas = null;
        // Walks up from the button and stops at the nearest Canvas.
        for (var t = button.transform; t != null && canvas == null; t = t.parent) canvas = t.GetComponent<Canvas>();
        // A disabled canvas counts as hidden even when the button's object is active.
        if (!Shows(button.gameObject) || canvas == null || !canvas.enabled)
        {
            Console.WriteLine(button.name + ": not shown");
            notShown = true;
            return;
        }
        // The click bypasses raycasting; Button acts only on a left-button event, so the button is
        // set explicitly.
        button.OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
    }

    static JournalSection Journal(MainMenuScene m) =>
        m.ParentsContent == null ? null : m.ParentsContent.GetComponentsInChildren<JournalSection>().FirstOrDefault();

    static bool Shows(GameObject go) => go != null && go.activeInHierarchy;

    static void Show()
    {
        var scene = SceneManager.GetActiveScene().name;
        var m = MainMenuScene.Current;
        var ui = PersistentUI.Instance;
        Console.WriteLine("scene: " + scene + (ui != null && ui.Loading ? " (loading)" : ""));
        Console.WriteLine("language: " + LocalizationManager.Instance.Language);
        if (ui != null)
        {
            // Only the names of active objects are listed.
            var shown = new[] { ("back", ui.backButton), ("parents", ui.parentsButton), ("loading", ui.loadingGraphic) }
                .Where(b => Shows(b.Item2)).Select(b => b.Item1);
            Console.WriteLine("buttons: " + string.Join(", ", shown));
        }
        // Menu details are printed only while MainMenu is the active scene and a build exists.
        if (scene != "MainMenu" || m == null || m.Manager == null) return;
        if (m.MainMenuCanvas.enabled)
        {
            Console.WriteLine("section: " + m.SectionTitleText.text + " (" + m.Manager.currentSubMenu + ")");
            var list = m.Manager.GetActivitySetData(m.Manager.currentSubMenu);
            if (list != null)
                Console.WriteLine("games: " + string.Join(", ", list.activities.Select((a, i) => i + " " + a.activityName)));
        }
        if (m.ParentsCanvas.enabled)
        {
            Console.WriteLine("parents' area: " + m.Parents.currentActivity + ", panel at y " + m.ParentsPanel.anchoredPosition.y);
            // Iterates only the direct children of the content, where accordion items and the
            // journal are placed.
            foreach (Transform child in m.ParentsContent)
            {
                var item = child.GetComponent<AccordionMenuItem>();
                if (item != null) Console.WriteLine("  - " + item.titleText.text);
                var journal = child.GetComponent<JournalSection>();
                if (journal != null)
                {
                    Console.WriteLine("  journal: " + journal.description.text);
                    // A frame with no texture prints "-".
                    Console.WriteLine("  screenshots: " + string.Join(", ", journal.screenshots.Select(s => s.texture != null ? s.texture.name : "-")));
                    Console.WriteLine("  award: " + (Shows(journal.awardIcon) ? "given" : "not given"));
                }
            }
        }
    }
}
