/*
 * Saves and loads game data as plain text files in two folders beside the game's data folder: SAVE
 * holds one .tomo file per pet name, and dat holds the day counter and the settings. Each writer
 * creates its folder first and then writes lines in a fixed order. The readers find values by line
 * position and fixed character offsets rather than by tag, so line order and field widths in a
 * writer and its reader have to match.
 */
using System.IO;
using UnityEngine;

public static class FileSerializer
{
    /// <summary>
    /// Path.GetDirectoryName of Application.dataPath is the parent of the data folder.
    /// </summary>
    private static string _path = Path.GetDirectoryName(Application.dataPath) + "/SAVE";
    private static string _datPath = Path.GetDirectoryName(Application.dataPath) + "/dat";
    public static string GetPath => _path;
    public static string GetDatPath => _datPath;

    //SERIALIZERS
    public static void SerializeDays(uint i)
    {
        Directory.CreateDirectory(_datPath);
        // Zero-pads the count to ten digits, e.g. 42 becomes "0000000042"; uint.MaxValue has ten
        // digits, so every value is exactly ten characters long.
        string[] lines =
        {
            i < 10 ? "000000000" + i :
            i < 100 ? "00000000" + i :
            i < 1000 ? "0000000" + i :
            i < 10000 ? "000000" + i :
            i < 100000 ? "00000" + i :
            i < 1000000 ? "0000" + i :
            i < 10000000 ? "000" + i :
            i < 100000000 ? "00" + i :
            i < 1000000000 ? "0" + i :
            i.ToString()
        };
        File.WriteAllLines(_datPath + "/days.td", lines);
    }

    public static uint ReadDays()
    {
        // Takes the first ten characters of the first line, which relies on the padding above.
        return uint.Parse(File.ReadAllLines(_datPath + "/days.td")[0].Substring(0, 10));
    }

    public static void SerializeData(string name, TomoStats stats)
    {
        Directory.CreateDirectory(_path);
        // The "000" format pads to three digits, e.g. 7 gives "007"; ReadData takes exactly three
        // characters after the tag, so values round-trip for 0 to 999, and colours are stored as
        // six hex digits with no '#' and no alpha.
        string[] lines =
        {
            "spd:" + stats.speed.ToString("000"),
            "att:" + stats.attention.ToString("000"),
            "int:" + stats.intelligence.ToString("000"),
            "frd:" + stats.friendliness.ToString("000"),
            "tcr:" + ColorUtility.ToHtmlStringRGB(stats.topColor),
            "bcr:" + ColorUtility.ToHtmlStringRGB(stats.bottomColor),
            "hcr:" + ColorUtility.ToHtmlStringRGB(stats.highlightColor),
            "hdi:" + stats.headIndex.ToString("000"),
            "bdi:" + stats.bodyIndex.ToString("000"),
            "hni:" + stats.handsIndex.ToString("000"),
            "fti:" + stats.feetIndex.ToString("000"),
            "eye:" + stats.eyesIndex.ToString("000"),
            "mth:" + stats.mouthIndex.ToString("000"),
            "flw:" + stats.flowerIndex.ToString("000")
        };
        File.WriteAllLines(_path + "/" + name + ".tomo", lines);
    }

    public static TomoStats ReadData(string name)
    {
        TomoStats read = new();
        string[] lines = File.ReadAllLines(_path + "/" + name + ".tomo");

        // A file with fewer than 14 lines returns a default TomoStats marked unassigned instead of
        // parsing.
        if (lines.Length < 14)
        {
            read.unassigned = true;
            return read;
        }

        // For example, "spd:042" gives Substring(4, 3) = "042", which parses to 42.
        int tagLength = 4;
        int fieldWidth = 3;

        // The '#' that the writer leaves out is added back so the HTML colour parser accepts the
        // six hex digits.
        ColorUtility.TryParseHtmlString("#" + lines[4].Substring(tagLength, 6), out Color topResult);
        ColorUtility.TryParseHtmlString("#" + lines[5].Substring(tagLength, 6), out Color bottomResult);
        ColorUtility.TryParseHtmlString("#" + lines[6].Substring(tagLength, 6), out Color highlightResult);

        read.speed = int.Parse(lines[0].Substring(tagLength, fieldWidth));
        read.attention = int.Parse(lines[1].Substring(tagLength, fieldWidth));
        read.intelligence = int.Parse(lines[2].Substring(tagLength, fieldWidth));
        read.friendliness = int.Parse(lines[3].Substring(tagLength, fieldWidth));
        read.topColor = topResult;
        read.bottomColor = bottomResult;
        read.highlightColor = highlightResult;
        read.headIndex = int.Parse(lines[7].Substring(tagLength, fieldWidth));
        read.bodyIndex = int.Parse(lines[8].Substring(tagLength, fieldWidth));
        read.handsIndex = int.Parse(lines[9].Substring(tagLength, fieldWidth));
        read.feetIndex = int.Parse(lines[10].Substring(tagLength, fieldWidth));
        read.eyesIndex = int.Parse(lines[11].Substring(tagLength, fieldWidth));
        read.mouthIndex = int.Parse(lines[12].Substring(tagLength, fieldWidth));
        read.flowerIndex = int.Parse(lines[13].Substring(tagLength, fieldWidth));

        return read;
    }

    public static void SerializeSettings(EventManager events)
    {
        Directory.CreateDirectory(_datPath);
        string[] lines =
        {
            "hat:" + events.currentHat.ToString("000"),
            "rom:" + events.currentRoom.ToString("000"),
            "bgc:" + events.currentBackground.ToString("000")
        };
        File.WriteAllLines(_datPath + "/settings.td", lines);
    }

    public static void ReadSettings(EventManager events)
    {
        // Starts as an empty array, so a failed read leaves nothing to parse and the method
        // returns after the catch.
        string[] lines = new string[0];

        try
        {
            lines = File.ReadAllLines(_datPath + "/settings.td");
        }
        catch
        {
            // On any read failure the current EventManager values are written as a fresh settings
            // file; the in-memory values stay as they were.
            SerializeSettings(events);
        }


        if (lines.Length == 0)
            return;

        int tagLength = 4;

        // Substring without a length takes the rest of the line, so signed and longer values
        // parse, e.g. "hat:-003" gives -3.
        events.currentHat = int.Parse(lines[0].Substring(tagLength));
        events.currentRoom = int.Parse(lines[1].Substring(tagLength));
        events.currentBackground = int.Parse(lines[2].Substring(tagLength));
    }
}
