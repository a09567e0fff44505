using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

/// <summary>
/// The app's texts by key, read from texts.txt ("key=text", one a line).
/// </summary>
public static class Localization {
    private static Dictionary<string, string> _texts;

    /// <summary>
    /// The text for this key, or the key itself when there is none.
    /// </summary>
    public static string Localize(this string key) {
        if (_texts == null) {
            _texts = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "texts.txt"))
                .Select(line => line.Split('=', 2)).Where(p => p.Length == 2)
                .ToDictionary(p => p[0], p => p[1]);
        }
        return _texts.TryGetValue(key, out var text) ? text : key;
    }
}
