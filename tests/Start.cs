using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Runs the start as its own process (the scripts keep static singletons), types the actions and
/// reads what it prints.
/// </summary>
internal static class Start
{
    /// <summary>
    /// Everything the start printed for these actions.
    /// </summary>
    public static string Run(params string[] actions)
    {
        ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            StandardOutputEncoding = Encoding.UTF8,
        };
        using (Process process = Process.Start(info))
        {
            process.StandardInput.Write(string.Join("\n", actions) + "\n");
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }
    }

    /// <summary>
    /// What each "show" printed, in order.
    /// </summary>
    public static string[] Shows(string output)
    {
        return output.Split("screen\n").Skip(1).ToArray();
    }

    /// <summary>
    /// The floor rows of a show, bottom row (y = 0) first, so Rows(show)[y][x] is cell (x, y).
    /// </summary>
    public static string[] Rows(string show)
    {
        return Regex.Matches(show, @"^row +\d+ (\S+)$", RegexOptions.Multiline).Select(match => match.Groups[1].Value).Reverse().ToArray();
    }

    /// <summary>
    /// The world positions on the first line of a show that starts with the prefix: an object's
    /// place, or the points of a route.
    /// </summary>
    public static float[][] Points(string show, string prefix)
    {
        string line = show.Split('\n').First(text => text.StartsWith(prefix));
        return Regex.Matches(line.Split(" screen ")[0], @"\((-?[\d.]+), (-?[\d.]+), (-?[\d.]+)\)")
            .Select(match => new[] { Parse(match.Groups[1].Value), Parse(match.Groups[2].Value), Parse(match.Groups[3].Value) })
            .ToArray();
    }

    private static float Parse(string number)
    {
        return float.Parse(number, CultureInfo.InvariantCulture);
    }
}
