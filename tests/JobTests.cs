/*
 * Drives the game end to end through GameTest. Each fact calls Start for a new Program.Start
 * scene, then feeds it the commands a user types, such as wait, menu, spawn, feed or room next. It
 * then checks the printed sound lines, the active objects found by name, the textures, colours and
 * animator parameters the stubs hold, and the pet, days and settings files. Open waits out the
 * first second before clicking menu buttons, so tests that need a window begin with it. Calling
 * Start again inside a test begins a fresh scene from the files written so far, which is how
 * persistence is checked.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each job of the game, run from the start as a user runs it.
/// </summary>
public class JobTests : GameTest
{
    [Fact]
    public void StartShowsAQuoteAndThePromptThenRestoresThePetAndTheSettings()
    {
        // First run with no files at all: a quote, the spawn prompt, no pet and day zero are
        // expected.
        Start();
        Assert.NotEqual("", Text("Quote"));
        Assert.NotNull(Find("SpawnPrompt"));
        Assert.Null(Pet);
        Assert.Equal("DAY 0", Text("DayText"));

        // The settings are written through an EventManager instance, so the next Start reads hat
        // 2, room 1 and background 2. Those indices give the Bow sprite, the Garden walls and
        // ambiance, and the #2B2E5C Night colour, matching the scroll tests below.
        EventManager settings = ScriptableObject.CreateInstance<EventManager>();
        settings.currentHat = 2;
        settings.currentRoom = 1;
        settings.currentBackground = 2;
        FileSerializer.SerializeSettings(settings);
        FileSerializer.SerializeDays(3);
        // headIndex 1 is expected to put Head_Bean on the head socket, and the stored day count of
        // 3 replaces the prompt with DAY 3.
        FileSerializer.SerializeData("current", new TomoStats { headIndex = 1, eyesIndex = 1, topColor = new Color(1f, 0f, 0f) });
        string output = Start();
        Assert.Null(Find("SpawnPrompt"));
        Assert.Equal("Head_Bean(Clone)", Find("HeadSocket").transform.GetChild(0).name);
        Assert.Equal("03_Bow", Get<SpriteRenderer>("Hat").sprite.texture.name);
        Assert.Equal("Garden wall", Texture("LeftWall"));
        Assert.Contains("play ambiance Garden", output);
        Assert.Equal("#2B2E5C", Get<Renderer>("Background").sharedMaterials[0].colors["_color1"].ToString());
        Assert.Equal("DAY 3", Text("DayText"));

        // A second AudioManager copy must remove itself within a tenth of a second, leaving only
        // the scene's own.
        Object.Instantiate(Find("AudioManager"), null);
        Run("wait 0.1");
        Assert.Null(Find("AudioManager(Clone)"));
    }

    [Fact]
    public void SpawnMakesARandomPetFromThePartsAndSavesItAsCurrent()
    {
        Start(Open("System"));
        string output = Run("spawn");
        TomoStats stats = Pet.stats;
        // Each of the six sockets must hold exactly one part, so a missing part or a doubled spawn
        // fails here.
        foreach (string socket in new[] { "HeadSocket", "BodySocket", "HandSocketL", "HandSocketR", "FootSocketL", "FootSocketR" })
            Assert.Equal(1, Find(socket).transform.childCount);
        // Head material slots: slot 0 carries the top and highlight colours, slot 1 the eyes
        // texture and slot 3 the flower texture. Assert.Same demands the very Texture2D objects
        // the asset loader hands out for the stats' indices.
        Material[] head = Find("HeadSocket").transform.GetChild(0).GetComponent<Renderer>().sharedMaterials;
        Assert.Equal(stats.topColor.ToString(), head[0].color.ToString());
        Assert.Equal(stats.highlightColor.ToString(), head[0].colors["_HighlightColor"].ToString());
        Assert.Same(scene.Assets.GetTexture(AssetLoader.TextureTypes.Eyes, stats.eyesIndex), head[1].mainTexture);
        Assert.Same(scene.Assets.GetTexture(AssetLoader.TextureTypes.Flower, stats.flowerIndex), head[3].mainTexture);
        Assert.NotNull(Get<SpriteRenderer>("Hat").sprite);
        Assert.NotNull(Find("Shadow"));
        Assert.Contains("play poof in", output);
        // The pet file has 14 lines, one per TomoStats field, in the order the field-order rule
        // test spells out.
        Assert.Equal(14, File.ReadAllLines(Save("current")).Length);
        Assert.Equal(stats.speed, FileSerializer.ReadData("current").speed);
    }

    [Fact]
    public void SaveKeepsThePetAndLoadBringsItBack()
    {
        Start(Open("System"));
        // save copies the current pet file to saved.tomo line for line.
        Run("spawn", "save");
        string[] saved = File.ReadAllLines(Save("saved"));
        Assert.Equal(File.ReadAllLines(Save("current")), saved);
        // kill removes the pet only after a delay of about two seconds, so wait 3 lets it go
        // before load brings one back and rewrites current from saved.
        Run("kill", "wait 3");
        Assert.Null(Pet);
        Run("load");
        Assert.NotNull(Pet);
        Assert.Equal(saved, File.ReadAllLines(Save("current")));
    }

    [Fact]
    public void KillDeletesTheSaveResetsTheDaysAndRemovesThePetAfterTwoSeconds()
    {
        Start(Open("System"));
        // At 125 s the thirst bubble is already up; the bubble test places its appearance between
        // 117 and 121 s.
        Run("spawn", "wait 125");
        Assert.NotNull(Find("ThirstBubble"));
        Run("kill");
        Assert.False(File.Exists(Save("current")));
        // Even when reset, the days file stays ten digits wide.
        Assert.Equal("0000000000", Days);
        Assert.Null(Find("ThirstBubble"));
        // The pet outlives kill by more than 1.5 s and less than 2.1 s; these two waits bracket
        // that delay.
        Run("wait 1.5");
        Assert.NotNull(Pet);
        Run("wait 0.6");
        Assert.Null(Pet);
    }

    [Fact]
    public void BubblesShowAtHalfAndFeedingAndWateringAreTakenOnlyWhenWanted()
    {
        Start(Open("System", "Care"));
        // At 117 s no thirst bubble shows yet; within the next 4 s it appears with the thirsty
        // sound, while hunger is not yet due.
        Run("spawn", "wait 117");
        Assert.Null(Find("ThirstBubble"));
        Assert.Contains("play thirsty", Run("wait 4"));
        Assert.NotNull(Find("ThirstBubble"));
        Assert.Null(Find("HungerBubble"));

        // Only water is wanted at this point, so feed plays the refuse sound and leaves everything
        // as it was.
        string output = Run("water", "feed");
        Assert.Contains("play drink", output);
        Assert.Contains("play refuse", output);
        Assert.Null(Find("ThirstBubble"));
        Assert.NotNull(Find("DrinkSplash(Clone)"));

        // Thirty seconds later hunger is due, and the drink splash left by watering has gone by
        // then.
        Assert.Contains("play hungry", Run("wait 30"));
        Assert.Null(Find("DrinkSplash(Clone)"));
        Assert.NotNull(Find("HungerBubble"));
        Assert.Contains("play eat", Run("feed"));
        Assert.Null(Find("HungerBubble"));
        Assert.NotNull(Find("EatSparkle(Clone)"));
        Assert.NotNull(Find("Crumbs(Clone)"));
        // The eat sparkle and the crumbs last less than 2.1 s.
        Run("wait 2.1");
        Assert.Null(Find("EatSparkle(Clone)"));
        Assert.Null(Find("Crumbs(Clone)"));
    }

    [Fact]
    public void ADayWithACaredForPetPassesItsPhasesAndCountsOne()
    {
        Start(Open("System", "Care"));
        Run("spawn");
        string output = "";
        // Six rounds of 100 s, each ending with water and food, keep the pet alive through a full
        // day cycle. The first index of each phase sound proves the order morning, midday, night,
        // new day.
        for (int i = 0; i < 6; i++)
            output += Run("wait 100", "water", "feed");
        int morning = output.IndexOf("play morning"), midday = output.IndexOf("play midday"), night = output.IndexOf("play night");
        Assert.True(morning >= 0 && morning < midday && midday < night && night < output.IndexOf("play new day"));
        Assert.Equal("DAY 1", Text("DayText"));
        Assert.Equal("0000000001", Days);
        // The key lists name the parameters that the phase changes set on each of the two
        // animators.
        Assert.Equal(new[] { "dead", "night", "morning" }, Get<Animator>("NightCircle").parameters.Keys);
        Assert.Equal(new[] { "midday", "night", "day" }, Get<Animator>("DayLight").parameters.Keys);

        // A restart with the pet and days files in place brings back both the pet and DAY 1.
        Start();
        Assert.NotNull(Pet);
        Assert.Equal("DAY 1", Text("DayText"));
    }

    [Fact]
    public void RoomsScrollWithWallsFloorEffectAmbianceAndLabelAndAreKept()
    {
        // The room menu starts on Living Room, whose Dust effect is present.
        Start(Open("Room"));
        Assert.Equal("Living Room", Text("RoomName"));
        Assert.NotNull(Find("Dust(Clone)"));
        string output = Run("room next");
        Assert.Equal("Garden", Text("RoomName"));
        Assert.Equal("Garden wall", Texture("RightWall"));
        Assert.Equal("Garden floor", Texture("Floor"));
        Assert.Null(Find("Dust(Clone)"));
        // Scrolling the room swaps ambiance: the old room's loop is stopped and the new one's
        // played.
        Assert.Contains("stop ambiance Living Room", output);
        Assert.Contains("play ambiance Garden", output);
        Assert.Equal("rom:001", Settings(1));

        Start();
        Assert.Equal("Garden wall", Texture("LeftWall"));

        // With the Room object destroyed, room next is expected to play no ambiance and to leave
        // the stored room at rom:001.
        Object.Destroy(Find("Room"));
        Run(Open("Room"));
        Assert.DoesNotContain("ambiance", Run("room next"));
        Assert.Equal("rom:001", Settings(1));
    }

    [Fact]
    public void HatsScrollOnThePetWithTheirLabelAndAreKept()
    {
        Start(Open("System", "Hats"));
        Run("spawn");
        Assert.Equal("Cap", Text("HatName"));
        Run("hat next");
        Assert.Equal("Crown", Text("HatName"));
        Assert.Equal("02_Crown", Get<SpriteRenderer>("Hat").sprite.texture.name);
        Assert.Equal("hat:001", Settings(0));

        Start();
        Assert.Equal("02_Crown", Get<SpriteRenderer>("Hat").sprite.texture.name);
    }

    [Fact]
    public void BackgroundColoursScrollWithWrapAndAreKept()
    {
        Start(Open("Colours"));
        Assert.Equal("Peach", Text("ColourName"));
        // Three palettes here: Peach at 0, next to Mint at 1, one back to Peach, a second back
        // wrapping to Night at 2. Night is stored as bgc:002, with its two gradient colours on the
        // background material.
        Run("colour next");
        Assert.Equal("Mint", Text("ColourName"));
        Run("colour back", "colour back");
        Assert.Equal("Night", Text("ColourName"));
        Dictionary<string, Color> colours = Get<Renderer>("Background").sharedMaterials[0].colors;
        Assert.Equal("#2B2E5C", colours["_color1"].ToString());
        Assert.Equal("#121230", colours["_color2"].ToString());
        Assert.Equal("bgc:002", Settings(2));

        Start();
        Assert.Equal("#2B2E5C", Get<Renderer>("Background").sharedMaterials[0].colors["_color1"].ToString());
    }

    [Fact]
    public void HelpPagesScrollWithWrap()
    {
        Start();
        // Four help pages: back from page 1 wraps to page 4, titled Style, and next from page 4
        // wraps to page 1, titled Welcome.
        Assert.Equal("1/4", Text("Page"));
        Run("page back");
        Assert.Equal("4/4", Text("Page"));
        Assert.Equal("Style", Text("PageTitle"));
        Run("page next");
        Assert.Equal("1/4", Text("Page"));
        Assert.Equal("Welcome", Text("PageTitle"));
    }

    [Fact]
    public void MenuWindowsStartHiddenOpenAfterTheirButtonAndAreDraggedInsideTheScreen()
    {
        // A click in the first second does nothing, so Care stays closed and only Help is open.
        // spawn then reports that its button is not on screen.
        Start("menu Care", "wait 0.2");
        Assert.Null(Find("CareWindow"));
        Assert.Null(Find("SystemWindow"));
        Assert.NotNull(Find("HelpWindow"));
        Assert.Contains("not on screen", Run("spawn"));

        // A window opens a short moment after its button is clicked, not on the same command.
        Run("wait 1", "menu System");
        Assert.Null(Find("SystemWindow"));
        Run("wait 0.1");
        Assert.NotNull(Find("SystemWindow"));

        // Dragging moves the window by the mouse's travel: (100, -20) here gives (300, 480). The
        // next drag of (-800, 1400) would put it at (-500, 1880), but it is held inside the screen
        // at (100, 705).
        Run("mouse 200 620", "press", "mouse 300 600", "release");
        Assert.Equal("(300.00, 480.00, 0.00)", Position("SystemWindow"));
        Run("press", "mouse -500 2000", "release");
        Assert.Equal("(100.00, 705.00, 0.00)", Position("SystemWindow"));

        // Clicking System again closes its window.
        Run("menu System", "wait 0.2");
        Assert.Null(Find("SystemWindow"));
    }

    [Fact]
    public void ThePetWandersAndStopsOnDeathWithItsShadowBubblesAndCircle()
    {
        Start(Open("System"));
        // Twenty seconds is enough for a freshly spawned pet to leave the origin.
        Run("spawn", "wait 20");
        Assert.NotEqual(Vector3.zero.ToString(), Pet.transform.position.ToString());
        Run("kill");
        Vector3 stopped = Pet.transform.position;
        Run("wait 1.5");
        // After kill the pet stays where it stood through the death delay.
        Assert.Equal(stopped.ToString(), Pet.transform.position.ToString());
        // The shadow lies under the pet at height 0.01. Bubbles sit on the pet's screen point, and
        // Circle sits 60 pixels above it.
        Assert.Equal(new Vector3(stopped.x, 0.01f, stopped.z).ToString(), Position("Shadow"));
        Vector3 screen = Camera.main.WorldToScreenPoint(stopped);
        Assert.Equal(screen.ToString(), Position("Bubbles"));
        Assert.Equal((screen + Vector3.up * 60f).ToString(), Position("Circle"));

        // Quick-moving stats, then an off-and-on toggle, four seconds and a kill: the pet must
        // still stand at the origin 1.9 s later.
        FileSerializer.SerializeData("current", new TomoStats { speed = 99, attention = 1 });
        Start(Open("System"));
        GameObject pet = Pet.gameObject;
        pet.SetActive(false);
        pet.SetActive(true);
        Run("wait 4", "kill", "wait 1.9");
        Assert.Equal(Vector3.zero.ToString(), pet.transform.position.ToString());
    }

    [Fact]
    public void TheFrogSpinsWithClicksAndSlowsDown()
    {
        Start(Open("Frog"));
        // Clicks 0.2 s apart each count, and each plays the click sound with an intensity.
        string output = Run("wait 0.2", "spin", "wait 0.2", "spin", "wait 0.2", "spin");
        Assert.Equal(3, Count(output, "play frog click (intensity"));
        Slider slider = Get<Slider>("SpinSlider");
        Assert.True(slider.value > 0.3f);
        // The fill mirrors the slider, the camera widens past 60 degrees, the room animator gets a
        // spin trigger, and the preview leaves (640, 240).
        Assert.Equal(slider.value, Get<Image>("SpinFill").fillAmount);
        Assert.NotEqual(0f, Find("Frog").transform.rotation.eulerAngles.y);
        Assert.True(Get<Camera>("FrogCamera").fieldOfView > 60f);
        Assert.Equal("trigger", Get<Animator>("FrogRoom").parameters["spin"]);
        Assert.NotEqual("(640.00, 240.00, 0.00)", Position("FrogPreview"));

        // Ten idle seconds drain the spin to zero.
        Run("wait 10");
        Assert.Equal(0f, slider.value);
    }

    [Fact]
    public void VolumeSlidersSetTheMixerInDecibelsAndAreKept()
    {
        Start(Open("Volume"));
        // A slider at 0.5 prints -24.1 dB, the one-decimal form of the level the mixer keeps,
        // -24.08 to two places.
        Assert.Contains("Master volume 0.50: -24.1 dB", Run("volume Master 0.5"));

        // A second Start restores Master at 0.5, and Music, never touched, reads 1.
        Start(Open("Volume"));
        Assert.Equal(0.5f, scene.Sliders["Master"].value);
        Assert.True(scene.Mixer.GetFloat("Master", out float level));
        Assert.Equal(-24.08f, level, 2);
        Assert.Equal(1f, scene.Sliders["Music"].value);
    }

    [Fact]
    public void TheCursorFollowsTheMouseInsideTheScreenAndButtonsOutlineOnHover()
    {
        // The cursor image sits at the mouse point offset by (-4, +4): (100, 200) gives (96, 204).
        // A point off screen at (5000, -30) is held to (1276, 4).
        Start("mouse 100 200");
        Assert.False(UnityEngine.Cursor.visible);
        Assert.Equal("(96.00, 204.00, 0.00)", Position("CursorImage"));
        Run("mouse 5000 -30", "press");
        Assert.Equal("(1276.00, 4.00, 0.00)", Position("CursorImage"));
        // Pressing swaps in the cursor click sprite and sets the Click trigger; releasing swaps
        // the plain cursor sprite back.
        Assert.Equal("cursor click", Get<Image>("CursorImage").sprite.texture.name);
        Assert.Equal("trigger", Get<Animator>("CursorImage").parameters["Click"]);
        Run("release");
        Assert.Equal("cursor", Get<Image>("CursorImage").sprite.texture.name);

        Run(Open("System"));
        // A second of hovering raises the button material's _OutlineThickness to 0.045, and a
        // second after leaving it is back at 0.
        Run("hover spawn", "wait 1");
        Assert.Equal(0.045f, Get<Image>("spawn").material.floats["_OutlineThickness"], 3);
        Run("leave spawn", "wait 1");
        Assert.Equal(0f, Get<Image>("spawn").material.floats["_OutlineThickness"]);
    }

    [Fact]
    public void ExitStopsTimeAndEndsTheProgram()
    {
        // Program.Main reads commands from standard input. Here it opens System and quits, so the
        // show after quit must never run and no Main Camera line is printed.
        System.Console.SetIn(new StringReader("wait 1.1\nmenu System\nwait 0.2\nquit\nshow\n"));
        Program.Main(new string[0]);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Host.Quit);
        Assert.DoesNotContain("Main Camera", Printed);
    }

    [Fact]
    public void TheAKeyOpensTheOpenFileDialog()
    {
        Start();
        string title = null;
        // The dialog opened by key a blocks Run. A Windows Forms timer, ticking every 300 ms on
        // this thread's message loop, records the title of each open form and closes it, which
        // lets Run return. If no form opens, title stays null and the assert fails.
        Timer timer = new() { Interval = 300 };
        timer.Tick += (sender, e) =>
        {
            foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToArray())
            {
                title = form.Text;
                form.Close();
            }
        };
        timer.Start();
        Run("key a");
        timer.Stop();
        Assert.Equal("Select File", title);
    }
}
