using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts from no SAVE/, dat/ or PlayerPrefs, plays the start's scene with the commands a user
/// types, and fails when a script threw.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected Scene scene;
    private readonly StringWriter output = new();
    private readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        foreach (string folder in new[] { FileSerializer.GetPath, FileSerializer.GetDatPath })
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        File.Delete(AppDomain.CurrentDomain.BaseDirectory + "PlayerPrefs.txt");
        Host.Errors.Clear();
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Starts the game as Program.Main does, runs the commands and returns all that was printed.
    /// </summary>
    protected string Start(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        scene = Program.Start();
        Run(commands);
        return output.ToString().Substring(from);
    }

    protected string Printed => output.ToString();

    protected string Run(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string command in commands)
            Program.Run(scene, command);
        return output.ToString().Substring(from);
    }

    /// <summary>
    /// Opens menus once the first second, in which open menus close, has passed.
    /// </summary>
    protected static string[] Open(params string[] menus) => new[] { "wait 1.1" }.Concat(menus.Select(m => "menu " + m)).Concat(new[] { "wait 0.2" }).ToArray();

    protected static GameObject Find(string name) => Host.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    protected static T Get<T>(string name) => Find(name).GetComponent<T>();
    protected static string Text(string name) => Get<TMP_Text>(name).text;
    protected static string Texture(string name) => Get<Renderer>(name).sharedMaterials[0].mainTexture.name;
    protected static string Position(string name) => Find(name).transform.position.ToString();
    protected static int Count(string text, string part) => text.Split(new[] { part }, StringSplitOptions.None).Length - 1;
    protected static TomoStructure Pet => Find("Tomo(Clone)")?.GetComponent<TomoStructure>();
    protected static string Save(string name) => FileSerializer.GetPath + "/" + name + ".tomo";
    protected static string Settings(int line) => File.ReadAllLines(FileSerializer.GetDatPath + "/settings.td")[line];
    protected static string Days => File.ReadAllText(FileSerializer.GetDatPath + "/days.td").Trim();
}
