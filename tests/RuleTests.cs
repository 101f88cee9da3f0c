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
        Run("spawn", "room back", "hat back");
        Assert.Equal("Garden", Text("RoomName"));
        Assert.Equal("rom:-001", Settings(1));

        Start();
        Assert.Equal("Garden wall", Texture("LeftWall"));
        Assert.Equal("03_Bow", Get<SpriteRenderer>("Hat").sprite.texture.name);
    }
}
