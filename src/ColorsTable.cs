/*
 * Builds a fixed palette of 30 Unity colors once, when the class is first used: the static
 * constructor fills a table of hex strings, converts each with HexToColor, and stores the results
 * in the public colors array at the same index.
 */
using UnityEngine;

public static class ColorsTable
{
    private static string[] hexColors = new string[30];
    /// <summary>
    /// Public and writable; callers read entries by index 0 to 29, so its length has to stay in
    /// step with hexColors.
    /// </summary>
    public static Color[] colors = new Color[30];

    static ColorsTable()
    {
        hexColors[0] = "0xffFFFFFF";
        hexColors[1] = "0xffFF0000";
        hexColors[2] = "0xff0000FF";
        hexColors[3] = "0xffFFFF00";
        hexColors[4] = "0xff0099CC";
        hexColors[5] = "0xffff6600";
        hexColors[6] = "0xffCC99CC";
        hexColors[7] = "0xff993333";
        hexColors[8] = "0xff33CC33";
        hexColors[9] = "0xff6600CC";
        hexColors[10] = "0xff003366";
        hexColors[11] = "0xff222222";
        hexColors[12] = "0xff821114";
        hexColors[13] = "0xff336633";
        hexColors[14] = "0xff66CCFF";
        hexColors[15] = "0xffCCCCCC";
        hexColors[16] = "0xffFFFFCC";
        hexColors[17] = "0xffFFCC99";
        hexColors[18] = "0xffFFCC66";
        hexColors[19] = "0xff660000";
        hexColors[20] = "0xff64F460";
        hexColors[21] = "0xFF000000";
        hexColors[22] = "0xFF333333";
        hexColors[23] = "0xFF999999";
        hexColors[24] = "0xFFffff00";
        hexColors[25] = "0xFF00ff00";
        hexColors[26] = "0xFF009900";
        hexColors[27] = "0xFFff6600";
        hexColors[28] = "0xFF00ccff";
        hexColors[29] = "0xFF990099";

        for (int i = 0; i < hexColors.Length; i++)
        {
            colors[i] = HexToColor(hexColors[i]);
        }
    }

    /// <summary>
    /// Reads fixed offsets past the two-character prefix (characters 2-3 alpha, 4-5 red, 6-7 green,
    /// 8-9 blue), and the prefix itself is never checked. HexNumber accepts both letter cases, so
    /// mixed-case entries parse alike. A string shorter than ten characters throws.
    /// </summary>
    private static Color HexToColor(string hex)
    {
        byte a = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte r = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(8, 2), System.Globalization.NumberStyles.HexNumber);
        return new Color32(r, g, b, a);
    }
}
