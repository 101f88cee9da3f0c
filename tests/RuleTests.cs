/*
 * Checks the rules the jobs rest on: file formats and their edge values, index wrapping and
 * clamping in the asset loader, need timers and death, day counting, the one-pet rule, movement
 * from stats, the frog spinner's bounds and the order of the death event. Each fact starts from
 * the clean state GameTest sets up, and several write files first so that the next Start reads
 * them.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests : GameTest
{
    [Fact]
    public void AnEmptyPetFileGivesARandomPet()
    {
        // An empty pet file must not stop start-up: a random pet is made and written out in full,
        // 14 lines.
        Directory.CreateDirectory(FileSerializer.GetPath);
        File.WriteAllText(Save("current"), "");
        Start();
        Assert.NotNull(Pet);
        Assert.Equal(14, File.ReadAllLines(Save("current")).Length);
    }

    [Fact]
    public void ARoomOrHatBelowTheFirstIsKeptAcrossARestart()
    {
        Start(Open("System", "Room", "Hats"));
        // back from the first room and from the first hat wraps to the last. The room is stored as
        // rom:-001, and a restart must still map -1 to Garden and the hat to 03_Bow.
        Run("spawn", "room back", "hat back");
        Assert.Equal("Garden", Text("RoomName"));
        Assert.Equal("rom:-001", Settings(1));

        Start();
        Assert.Equal("Garden wall", Texture("LeftWall"));
        Assert.Equal("03_Bow", Get<SpriteRenderer>("Hat").sprite.texture.name);
    }

    [Fact]
    public void FileSerializerPadsDaysKeepsThePetFieldOrderAndWritesMissingSettings()
    {
        // Days are written zero-padded to ten digits, which is wide enough for every uint up to
        // uint.MaxValue, 4294967295.
        FileSerializer.SerializeDays(42);
        Assert.Equal("0000000042", Days);
        Assert.Equal(42u, FileSerializer.ReadDays());
        FileSerializer.SerializeDays(uint.MaxValue);
        Assert.Equal(uint.MaxValue, FileSerializer.ReadDays());

        // Each field goes on its own line as a three-letter key, a colon, and a zero-padded number
        // or a hex colour, in this fixed order. Reading the file back must give an equal
        // TomoStats.
        TomoStats stats = new()
        {
            speed = 1, attention = 2, intelligence = 3, friendliness = 4,
            topColor = new Color(1f, 0f, 0f), bottomColor = new Color(0f, 1f, 0f), highlightColor = new Color(0f, 0f, 1f),
            headIndex = 5, bodyIndex = 6, handsIndex = 7, feetIndex = 8, eyesIndex = 9, mouthIndex = 10, flowerIndex = 11
        };
        FileSerializer.SerializeData("test", stats);
        Assert.Equal(new[] { "spd:001", "att:002", "int:003", "frd:004", "tcr:FF0000", "bcr:00FF00", "hcr:0000FF",
            "hdi:005", "bdi:006", "hni:007", "fti:008", "eye:009", "mth:010", "flw:011" }, File.ReadAllLines(Save("test")));
        Assert.Equal(stats, FileSerializer.ReadData("test"));

        // With settings.td gone, ReadSettings keeps the instance's room and writes it out as
        // rom:1000, wider than three digits. A later read then puts 1000 back over a 0.
        File.Delete(FileSerializer.GetDatPath + "/settings.td");
        EventManager events = ScriptableObject.CreateInstance<EventManager>();
        events.currentRoom = 1000;
        FileSerializer.ReadSettings(events);
        Assert.Equal(1000, events.currentRoom);
        Assert.Equal("rom:1000", Settings(1));
        events.currentRoom = 0;
        FileSerializer.ReadSettings(events);
        Assert.Equal(1000, events.currentRoom);
    }

    [Fact]
    public void AssetLoaderWrapsTexturesRoomsAndColoursAndClampsModels()
    {
        Start();
        AssetLoader assets = scene.Assets;
        // Three hats wrap: -1 gives Bow at 2, -3 gives Cap at 0, 4 gives Crown at 1. Two rooms and
        // three palettes wrap the same way.
        Assert.Equal("03_Bow", assets.GetTexture(AssetLoader.TextureTypes.Hat, -1).name);
        Assert.Equal("01_Cap", assets.GetTexture(AssetLoader.TextureTypes.Hat, -3).name);
        Assert.Equal("02_Crown", assets.GetTexture(AssetLoader.TextureTypes.Hat, 4).name);
        Assert.Equal("Garden", assets.GetRoom(-1).roomName);
        Assert.Equal("Living Room", assets.GetRoom(2).roomName);
        Assert.Equal("Night", assets.GetBackgroundColor(-1).paletteName);
        Assert.Equal("Peach", assets.GetBackgroundColor(3).paletteName);
        // Models clamp instead of wrapping: 7 gives the last head, Head_Bean, and -2 the first,
        // Head_Round.
        Assert.Equal("Head_Bean", assets.GetModel(AssetLoader.ModelTypes.Head, 7).name);
        Assert.Equal("Head_Round", assets.GetModel(AssetLoader.ModelTypes.Head, -2).name);

        // Pointing the private rootPath at a folder that does not exist makes both random index
        // calls fall back to 0.
        typeof(AssetLoader).GetField("rootPath", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(assets, "Missing/");
        Assert.Equal(0, assets.GetRandomModelIndex(AssetLoader.ModelTypes.Feet));
        Assert.Equal(0, assets.GetRandomTextureIndex(AssetLoader.TextureTypes.Eyes));
    }

    [Fact]
    public void TomoStatusNotifiesOnceDiesAtZeroAndTakesNothingAfterDeath()
    {
        Start(Open("System", "Care"));
        // Within 200 s each need sounds once only. Forty-five seconds more without care kills the
        // pet, its save is removed, and feed and water then play nothing.
        string output = Run("spawn", "wait 200");
        Assert.Equal(1, Count(output, "play thirsty"));
        Assert.Equal(1, Count(output, "play hungry"));
        Assert.True(scene.Events.TomoAlive);
        Run("wait 45");
        Assert.False(scene.Events.TomoAlive);
        Assert.False(File.Exists(Save("current")));
        Assert.DoesNotContain("play", Run("feed", "water"));
        Run("wait 3");
        Assert.Null(Pet);
    }

    [Fact]
    public void DaysCountOnlyWhileThePetLivesResumeFromTheFileAndResetOnDeath()
    {
        // Without a pet, 1250 s run two full day cycles with their sounds, yet the day stays at 0,
        // no days file appears and the night circle never gets a night parameter.
        string output = Start("wait 1250");
        Assert.Equal(2, Count(output, "play morning"));
        Assert.Equal(2, Count(output, "play night"));
        Assert.Equal(2, Count(output, "play new day"));
        Assert.Equal("DAY 0", Text("DayText"));
        Assert.False(File.Exists(FileSerializer.GetDatPath + "/days.td"));
        Assert.False(Get<Animator>("NightCircle").parameters.ContainsKey("night"));

        // A stored 7 shows on start, and killing a pet resets both the label and the file to zero.
        FileSerializer.SerializeDays(7);
        Start(Open("System"));
        Assert.Equal("DAY 7", Text("DayText"));
        Run("spawn", "kill");
        Assert.Equal("DAY 0", Text("DayText"));
        Assert.Equal("0000000000", Days);
    }

    [Fact]
    public void TomoGeneratorRefusesASecondPetAndALoadWhileOneLives()
    {
        Start(Open("System"));
        // A second spawn, or a load while the pet lives, still leaves one Tomo(Clone), and the
        // current file is unchanged.
        Run("spawn", "spawn");
        Assert.Single(Host.Objects, g => g.name == "Tomo(Clone)");
        string[] current = File.ReadAllLines(Save("current"));
        FileSerializer.SerializeData("saved", new TomoStats { speed = 5 });
        Run("load");
        Assert.Single(Host.Objects, g => g.name == "Tomo(Clone)");
        Assert.Equal(current, File.ReadAllLines(Save("current")));
    }

    [Fact]
    public void MoveScriptTakesItsWaitAndPaceFromTheStats()
    {
        // Speed 99 with attention 1 has the pet moving within 7 s at SpeedMultiplier 2. Speed 0
        // with attention 99 leaves it at the origin after 9 s, at 0.5.
        FileSerializer.SerializeData("current", new TomoStats { speed = 99, attention = 1 });
        Start("wait 7");
        Assert.NotEqual(Vector3.zero.ToString(), Pet.transform.position.ToString());
        Assert.Equal(2f, (float)Get<Animator>("Tomo(Clone)").parameters["SpeedMultiplier"], 3);

        FileSerializer.SerializeData("current", new TomoStats { speed = 0, attention = 99 });
        Start("wait 9");
        Assert.Equal(Vector3.zero.ToString(), Pet.transform.position.ToString());
        Assert.Equal(0.5f, (float)Get<Animator>("Tomo(Clone)").parameters["SpeedMultiplier"], 3);
    }

    [Fact]
    public void FrogSpinnerIgnoresQuickClicksAndKeepsItsSpeedWithinBounds()
    {
        Start(Open("Frog"));
        // Two clicks at the same instant count once. Twenty clicks 0.15 s apart push the slider to
        // its cap of 1 and the view to 90 degrees, and 30 idle seconds bring the fill back to 0
        // and the view to 60.
        Assert.Equal(1, Count(Run("wait 0.2", "spin", "spin"), "play frog click"));
        for (int i = 0; i < 20; i++)
            Run("wait 0.15", "spin");
        Assert.Equal(1f, Get<Slider>("SpinSlider").value);
        Assert.Equal(90f, Get<Camera>("FrogCamera").fieldOfView, 3);
        Run("wait 30");
        Assert.Equal(0f, Get<Image>("SpinFill").fillAmount);
        Assert.Equal(60f, Get<Camera>("FrogCamera").fieldOfView, 3);
    }

    [Fact]
    public void TomoAliveIsClearedOnlyAfterTheDeathHandlers()
    {
        Start(Open("System"));
        Run("spawn");
        bool? aliveInHandler = null;
        // The handler reads TomoAlive while the death event runs, so the flag must still be true
        // then and turn false only afterwards.
        scene.Events.OnTomoDeath += () => aliveInHandler = scene.Events.TomoAlive;
        Run("kill");
        Assert.True(aliveInHandler);
        Assert.False(scene.Events.TomoAlive);
    }
}
