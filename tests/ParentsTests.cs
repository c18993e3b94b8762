// The parents' area: panel, tips and activities read from Resources/Parents, the journal.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Section = MainMenuManager.SubMenuSection;

/// <summary>
/// Each test builds the main menu scene, drives it with simulated clicks and Host.Advance or
/// Host.Step, and compares the parents panel with the XML files under Folder. The assertions
/// therefore depend on both the scene's timings and the shipped XML content.
/// </summary>
public class ParentsTests : GameTest
{
    /// <summary>
    /// Expected and Xml read the XML files from here, and the broken-file theory writes a temporary
    /// file here and deletes it again.
    /// </summary>
    static readonly string Folder = Path.Combine(AppContext.BaseDirectory, "Resources", "Parents");

    static MainMenuScene Menu()
    {
        // Register comes before LoadScene. The 0.6 s advance lets the scene's startup run before
        // Current is handed to the test.
        MainMenuScene.Register();
        SceneManager.LoadScene("MainMenu");
        Host.Advance(0.6f);
        return MainMenuScene.Current;
    }

    /// <summary>
    /// Sends a left-button pointer click through the button's own click handling, built on the
    /// current EventSystem, instead of calling its listeners directly.
    /// </summary>
    static void Click(Button b) => b.OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });

    /// <summary>
    /// The lower-cased section name is the prefix of the panel's file names. For example, a current
    /// sub-menu of GEARUP gives "gearup", which leads to files such as "gearup_tips_en".
    /// </summary>
    static string Name(MainMenuScene m) => m.Manager.currentSubMenu.ToString().ToLowerInvariant();

    /// <summary>
    /// Alpha 1 means the overlay fully covers the content and 0 means the content shows. The tests
    /// read it to follow each fade.
    /// </summary>
    static float Overlay(MainMenuScene m) => m.Parents.fadeOverlay.color.a;

    // What the panel shows: each accordion item's title, then its texts as "type:text" by the prefab they came from.
    static List<string> Shown(MainMenuScene m)
    {
        var p = m.Parents;
        // Maps each text prefab's name to the XML type attribute. Instantiated copies carry a
        // "(Clone)" suffix that is stripped before lookup, and a body child from any other prefab
        // makes the lookup throw.
        var kinds = new Dictionary<string, string> { [p.headerText.name] = "header", [p.standardText.name] = "standard", [p.bulletText.name] = "bullet" };
        var shown = new List<string>();
        foreach (var item in m.ParentsContent.GetComponentsInChildren<AccordionMenuItem>())
        {
            // Each title comes before its body texts, and the body texts follow in transform
            // order, so the list has the same shape as Expected's.
            shown.Add("title:" + item.titleText.text);
            foreach (Transform t in item.body) shown.Add(kinds[t.name.Replace("(Clone)", "")] + ":" + t.GetComponent<Text>().text);
        }
        return shown;
    }

    static XDocument Xml(string name) => XDocument.Load(Path.Combine(Folder, name + ".xml"));

    /// <summary>
    /// Flattens every Item into "title:..." followed by one "type:text" entry per Body Text. For
    /// example, &lt;Item&gt;&lt;Title&gt;T&lt;/Title&gt;&lt;Body&gt;&lt;Text
    /// type="bullet"&gt;A&lt;/Text&gt;&lt;/Body&gt;&lt;/Item&gt; gives ["title:T", "bullet:A"].
    /// </summary>
    static List<string> Expected(string name) =>
        Xml(name).Descendants("Item").SelectMany(i => new[] { "title:" + i.Element("Title").Value }
            .Concat(i.Element("Body").Elements("Text").Select(t => t.Attribute("type").Value + ":" + t.Value))).ToList();

    /// <summary>
    /// Single throws unless exactly one journal section is in the content.
    /// </summary>
    static JournalSection Journal(MainMenuScene m) => m.ParentsContent.GetComponentsInChildren<JournalSection>().Single();

    [Fact]
    public void ParentsButtonSlidesThePanelInOnTheWheelsSectionAndBackSlidesItOut()
    {
        var m = Menu();
        var first = m.Manager.currentSubMenu;
        // Moving to another section first shows that the panel follows the current section, not
        // the starting one.
        Click(m.RightButton);
        Host.Advance(1f);
        var section = m.Manager.currentSubMenu;
        Assert.NotEqual(first, section);
        // The closed panel rests below zero with its canvas off, and hidden keeps that resting y
        // for the close check.
        float hidden = m.ParentsPanel.anchoredPosition.y;
        Assert.True(hidden < 0);
        Assert.False(m.ParentsCanvas.enabled);

        Click(m.ParentsButton);
        // The canvas switches on at the click, and 0.25 s later the panel sits strictly between
        // hidden and zero while the main menu is still drawn.
        Assert.True(m.ParentsCanvas.enabled);
        Host.Advance(0.25f);
        Assert.InRange(m.ParentsPanel.anchoredPosition.y, hidden + 1, -1);
        Assert.True(m.MainMenuCanvas.enabled);
        Host.Advance(0.3f);
        // By 0.55 s the panel is at zero and the main menu canvas is off. The section's enum value
        // became the activity index, and that activity's button is disabled.
        Assert.Equal(Vector2.zero, m.ParentsPanel.anchoredPosition);
        Assert.False(m.MainMenuCanvas.enabled);
        Assert.Equal((int)section, m.Parents.currentActivityIndex);
        Assert.False(m.ActivityButtons[(int)section].interactable);
        Host.Advance(0.5f);
        // The English tips file for the section appears once the opening fade has finished.
        Assert.Equal(Expected(Name(m) + "_tips_en"), Shown(m));

        Click(m.BackButton);
        // Back shows the main menu at once, but the parents canvas stays on during the 0.3 s of
        // the slide out.
        Assert.True(m.MainMenuCanvas.enabled);
        Host.Advance(0.3f);
        Assert.True(m.ParentsCanvas.enabled);
        Click(m.ParentsButton);              // a close interrupted by an open
        Host.Advance(1f);
        Assert.True(m.ParentsCanvas.enabled);
        Assert.Equal(Vector2.zero, m.ParentsPanel.anchoredPosition);

        // A full close ends exactly at the stored hidden y and switches the canvas off, while the
        // Parents button stays active.
        Click(m.BackButton);
        Host.Advance(0.6f);
        Assert.Equal(hidden, m.ParentsPanel.anchoredPosition.y, 3);
        Assert.False(m.ParentsCanvas.enabled);
        Assert.True(m.ParentsButton.gameObject.activeSelf);
        AssertNoErrors();
    }

    [Fact]
    public void SectionActivityAndLanguageSwitchesFadeAndLoadTheirFiles()
    {
        var m = Menu();
        Click(m.ParentsButton);
        Host.Advance(1f);
        Assert.Equal(Expected(Name(m) + "_tips_en"), Shown(m));
        Assert.Equal(0f, Overlay(m));

        // Each switch fades the overlay in over the old content, swaps content while fully
        // covered, then fades out. The checkpoints are 0.1 s partway, 0.25 s at 1 with the new
        // file shown, and 0.65 s back at 0. Exactly one of the three section buttons and one of
        // the five activity buttons end up disabled, marking the current choice.
        void Check(Button button, string file, int section, int activity)
        {
            Click(button);
            Host.Advance(0.1f);
            Assert.InRange(Overlay(m), 0.1f, 0.9f);     // fading in over the old content
            Host.Advance(0.15f);
            Assert.Equal(1f, Overlay(m));
            Assert.Equal(Expected(file), Shown(m));
            Host.Advance(0.4f);
            Assert.Equal(0f, Overlay(m));
            Assert.Equal(new[] { section }, Enumerable.Range(0, 3).Where(i => !m.SectionButtons[i].interactable));
            Assert.Equal(new[] { activity }, Enumerable.Range(0, 5).Where(i => !m.ActivityButtons[i].interactable));
        }
        // Section button 1 switches from tips to activities and keeps the current activity.
        Check(m.SectionButtons[1], Name(m) + "_activities_en", 1, (int)m.Manager.currentSubMenu);
        // Activity 3 loads the weathercontrol files.
        Check(m.ActivityButtons[3], "weathercontrol_activities_en", 1, 3);
        // The language button switches en to es and keeps both section and activity.
        Check(m.LanguageButton, "weathercontrol_activities_es", 1, 3);
        Check(m.SectionButtons[0], "weathercontrol_tips_es", 0, 3);
        // The chosen language persists under the "Language" key.
        Assert.Equal("es", PlayerPrefs.GetString("Language"));
        AssertNoErrors();
    }

    [Fact]
    public void OnlyTheLastOfQuickSwitchesLoads()
    {
        var m = Menu();
        Click(m.ParentsButton);
        Host.Advance(1f);
        Click(m.ActivityButtons[3]);
        Host.Advance(0.1f);
        // The second click lands 0.1 s into the first switch's fade.
        Click(m.ActivityButtons[2]);
        // Only body texts are collected, so a title that also appears in the gearup file does not
        // trip the check.
        var skipped = Expected("weathercontrol_tips_en").Where(e => !e.StartsWith("title:")).ToList();
        for (int i = 0; i < 40; i++)
        {
            // Checking after every single step shows that the skipped file is never shown, not
            // even for one frame.
            Host.Step();
            Assert.DoesNotContain(Shown(m), skipped.Contains);
        }
        Assert.Equal(Expected("gearup_tips_en"), Shown(m));
        // Activity 2 is the gear up section, and selecting it also sets the sticker book's current
        // section.
        Assert.Equal(Section.GEARUP, StickerBookManager.CurrentSection);
    }

    [Fact]
    public void AccordionItemOpensToHeaderPlusBodyAndClosesToHeader()
    {
        var m = Menu();
        Click(m.ParentsButton);
        Host.Advance(1f);
        var item = m.ParentsContent.GetComponentsInChildren<AccordionMenuItem>().First();
        var self = item.GetComponent<RectTransform>();
        float header = item.header.sizeDelta.y;
        // Each text adds its height plus padding.y, and the body adds one more padding.y. For
        // example, padding 10 with texts of height 20 and 30 gives 10 + 30 + 40 = 80.
        float texts = item.body.Cast<RectTransform>().Sum(t => t.sizeDelta.y + item.padding.y);
        Assert.Equal(item.padding.y + texts, item.body.sizeDelta.y, 3);
        // A fresh item is closed, so its height equals its header alone.
        Assert.Equal(header, self.sizeDelta.y, 3);

        var toggle = item.header.GetComponent<Button>();
        // Opening grows the item to header plus body within 0.5 s and switches the indicator to
        // closeSprite. Closing reverses both.
        Click(toggle);
        Host.Advance(0.5f);
        Assert.Equal(header + item.body.sizeDelta.y, self.sizeDelta.y, 3);
        Assert.Same(item.closeSprite, item.indicator.sprite);
        Click(toggle);
        Host.Advance(0.5f);
        Assert.Equal(header, self.sizeDelta.y, 3);
        Assert.Same(item.openSprite, item.indicator.sprite);
    }

    // A missing or broken file is reported and leaves the overlay up; the next switch loads again.
    [Theory]
    [InlineData(null)]
    [InlineData("<Container><Item><Body><Text type=\"standard\">No title</Text></Body></Item></Container>")]
    [InlineData("<Container><Item><Title>T</Title><Body><Text type=\"quote\">Odd type</Text></Body></Item></Container>")]
    public void AMissingOrBrokenFileLeavesTheOverlayUpUntilTheNextSwitch(string xml)
    {
        // The unused code "xx" points the panel at a _tips_xx file, which exists only when this
        // theory writes one.
        PlayerPrefs.SetString("Language", "xx");
        var m = Menu();
        string path = Path.Combine(Folder, Name(m) + "_tips_xx.xml");
        // With null no file is written. The two XML strings are broken in different ways: one Item
        // has no Title, and one Text has an unknown type.
        if (xml != null) File.WriteAllText(path, xml);
        try
        {
            Click(m.ParentsButton);
            Host.Advance(1f);
            // The overlay stays at 1. A missing file only logs a message, and a broken file raises
            // exactly one NullReferenceException, which Host records.
            Assert.Equal(1f, Overlay(m));
            if (xml == null) Assert.Contains("File Parents/" + Name(m) + "_tips_xx does not exist.", Host.Log);
            else Assert.IsType<NullReferenceException>(Assert.Single(Host.Exceptions));

            Click(m.LanguageButton);     // xx -> en
            Host.Advance(1f);
            // The following switch clears the overlay and loads normally.
            Assert.Equal(0f, Overlay(m));
            Assert.Equal(Expected(Name(m) + "_tips_en"), Shown(m));
        }
        finally
        {
            // Deleting in finally keeps the xx file out of later tests even when an assertion
            // fails.
            File.Delete(path);
        }
    }

    static void Shoot(Section section, bool correct, int width)
    {
        // Each shot uses a different screen width, so the journal's screenshots can be told apart
        // by texture width.
        Host.SetScreen(width, 30, 160f);
        StickerBookManager.CurrentSection = section;
        ScreenshotManager.Instance.TakeScreenshot(correct);
        Host.Step();
    }

    static MainMenuScene GearUpJournal()
    {
        // Makes two gear up shots (wrong at width 50, correct at width 40) and one shadow play
        // shot, then opens activity 2 (gear up) in section 2, the journal.
        Shoot(Section.GEARUP, false, 50);
        Shoot(Section.GEARUP, true, 40);
        Shoot(Section.SHADOWPLAY, true, 70);
        var m = Menu();
        Click(m.ParentsButton);
        Click(m.ActivityButtons[2]);
        Click(m.SectionButtons[2]);
        Host.Advance(1f);
        return m;
    }

    [Fact]
    public void JournalShowsTheSectionsScreenshotsThenPlaceholdersThatLeadToTheLearningScene()
    {
        var m = GearUpJournal();
        var j = Journal(m);
        var file = Xml("gearup_journal_en");
        Assert.Equal(file.Descendants("Description").Single().Value, j.description.text);
        // Every Text under the journal except the first must match the file's Text elements in
        // order.
        Assert.Equal(file.Descendants("Text").Select(t => t.Value), j.GetComponentsInChildren<Text>().Skip(1).Select(t => t.text));
        // Correct shots come before wrong ones, the shadow play shot is left out, and the
        // remaining slots show the English placeholder.
        Assert.Equal(new[] { 40, 50 }, j.screenshots.Take(2).Select(s => s.texture.width));   // correct ones first
        Assert.Same(j.placeholderEn, j.screenshots[2].texture);

        // Clicking a screenshot's parent button opens the modal with that texture, its background
        // colour and a white image.
        Click(j.screenshots[1].transform.parent.GetComponent<Button>());
        Host.Advance(0.4f);
        Assert.Same(j.screenshots[1].texture, m.Modal.imageElement.texture);
        Assert.Equal(m.Modal.backgroundColor, m.Modal.GetComponent<Image>().color);
        Assert.Equal(Color.white, m.Modal.imageElement.color);

        // Clicking the modal clears its image colour again.
        Click(m.Modal.GetComponent<Button>());
        Host.Advance(0.4f);
        Assert.Equal(Color.clear, m.Modal.imageElement.color);
        Click(m.LanguageButton);
        Host.Advance(1f);
        // The language switch rebuilds the journal, so the section is looked up again.
        j = Journal(m);
        Assert.Equal(Xml("gearup_journal_es").Descendants("Description").Single().Value, j.description.text);
        Assert.Same(j.placeholderEs, j.screenshots[2].texture);

        Click(j.screenshots[2].transform.parent.GetComponent<Button>());
        // A placeholder leads to the section's learning scene and leaves two keys that mark the
        // way back to the parents' journal.
        Host.Advance(2f);
        Assert.Equal(m.Parents.learningExperienceScenes[2], SceneManager.GetActiveScene().name);
        Assert.Equal(1, PlayerPrefs.GetInt("ReturnToParents"));
        Assert.Equal(2, PlayerPrefs.GetInt("LastParentsSection"));
        AssertNoErrors();
    }

    [Fact]
    public void AwardIsKeptPerSectionAndTheStickerBookLeadsBackToTheJournal()
    {
        var m = GearUpJournal();
        var j = Journal(m);
        Assert.False(j.awardIcon.activeSelf);
        var press = new PointerEventData(EventSystem.current);
        // The award button is driven by a pointer down and up pair rather than a click.
        j.awardButton.OnPointerDown(press);
        j.awardButton.OnPointerUp(press);
        // The award is stored per section under "<SECTION>_Award". Afterwards the button is
        // disabled and transparent, and 1.1 s later it has emitted 10 particles.
        Assert.Equal(1, PlayerPrefs.GetInt("GEARUP_Award"));
        Assert.False(j.awardButton.enabled);
        Assert.Equal(Color.clear, j.awardButton.GetComponent<Image>().color);
        Assert.True(j.awardIcon.activeSelf);
        Host.Advance(1.1f);
        Assert.Equal(10, j.awardParticles.particleCount);

        Click(m.ActivityButtons[0]);
        Host.Advance(1f);
        // Another activity's journal shows no award, because the key is per section.
        Assert.False(Journal(m).awardIcon.activeSelf);
        Assert.True(Journal(m).awardButton.enabled);

        Click(m.ActivityButtons[2]);
        Host.Advance(1f);
        Click(Journal(m).transform.Find("StickerBookButton").GetComponent<Button>());
        Host.Advance(2f);
        Assert.Equal("StickerBook", SceneManager.GetActiveScene().name);
        // The persistent UI back button reloads MainMenu, so the fresh MainMenuScene.Current must
        // be taken. The parents panel then reopens on the gear up journal with its award kept.
        Click(m.PersistentUI.backButton.GetComponent<Button>());
        Host.Advance(2f);
        m = MainMenuScene.Current;
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.True(m.ParentsCanvas.enabled);
        j = Journal(m);
        Assert.Equal(Xml("gearup_journal_en").Descendants("Description").Single().Value, j.description.text);
        Assert.True(j.awardIcon.activeSelf);
        Assert.False(j.awardButton.enabled);
        AssertNoErrors();
    }
}
