/*
 * Looks up text by key in one of three dictionaries (es, en, pt). The dictionary is chosen on
 * every call from GameCenter.i.UserInfo.Language, so a change of language applies to the next
 * lookup. A missing key gives a placeholder or zero, while a language with no dictionary throws a
 * UnityException. Markers written as {name} can be replaced with values, and GetTextId maps text
 * back to its key.
 */
using System.Collections.Generic;
using UnityEngine;

public class Localization {
    private Dictionary<string, Dictionary<string, string>> _dictionaries = new Dictionary<string, Dictionary<string, string>>();
    private GameCenter gCenter = GameCenter.i;

    /// <summary>
    /// Add allows each language code only once; a null dictionary passed here is stored and later
    /// causes the null-dictionary exception for that language.
    /// </summary>
    public Localization(Dictionary<string, string> esD, Dictionary<string, string> enD, Dictionary<string, string> ptD) {
        _dictionaries.Add("es", esD);
        _dictionaries.Add("en", enD);
        _dictionaries.Add("pt", ptD);
    }

    public string GetText(string key) {
        Dictionary<string, string> dictionary;
        _dictionaries.TryGetValue(gCenter.UserInfo.Language, out dictionary);
        if (dictionary == null) { throw new UnityException("Dictionary null.Check UserLanguage"); }
        if (!dictionary.ContainsKey(key)) {
            return "[TextNotFound]";
        } else {
            return dictionary[key];
        }
    }

    /// <summary>
    /// Wraps toReplace in braces and replaces every occurrence, so GetText(k, "n", "5") turns
    /// "Score {n}" into "Score 5".
    /// </summary>
    public string GetText(string key, string toReplace, string val) {
        string text2Replace = "{" + toReplace + "}";
        Dictionary<string, string> dictionary;
        _dictionaries.TryGetValue(gCenter.UserInfo.Language, out dictionary);
        if (dictionary == null) { throw new UnityException("Dictionary null.Check UserLanguage"); }
        if (!dictionary.ContainsKey(key)) {
            return "[TextNotFound]";
        } else {
            return dictionary[key].Replace(text2Replace, val);
        }
    }

    public string GetText(string key, Dictionary<string, string> parameters) {
        Dictionary<string, string> dictionary;
        _dictionaries.TryGetValue(gCenter.UserInfo.Language, out dictionary);
        if (dictionary == null) { throw new UnityException("Dictionary null.Check UserLanguage"); }
        if (!dictionary.ContainsKey(key)) {
            return "[TextNotFound]";
        } else {
            string text = dictionary[key];
            // Each pair replaces all occurrences of its {key}; pairs whose key is not in the text
            // leave it unchanged.
            foreach(KeyValuePair<string, string> pair in parameters) {
                text = text.Replace("{" + pair.Key + "}", pair.Value);
            }
            return text;
        }
    }

    public int GetIntFromText(string key) {
        Dictionary<string, string> dictionary;
        _dictionaries.TryGetValue(gCenter.UserInfo.Language, out dictionary);
        if (dictionary == null) { throw new UnityException("Dictionary null.Check UserLanguage"); }
        if (!dictionary.ContainsKey(key)) {
            return 0;
        } else {
            // Convert.ToInt32 parses the stored text, so "12" gives 12, and text that is not
            // numeric throws a FormatException.
            return System.Convert.ToInt32(dictionary[key]);
        }
    }

    /// <summary>
    /// Returns the first key, in dictionary enumeration order, whose value equals the text; if
    /// several keys share that text, which one is returned is not fixed here. Text missing from the
    /// current language throws.
    /// </summary>
    public string GetTextId(string text) {
        Dictionary<string, string> dictionary;
        _dictionaries.TryGetValue(gCenter.UserInfo.Language, out dictionary);
        if (dictionary == null) { throw new UnityException("Dictionary null.Check UserLanguage"); }
        if (!dictionary.ContainsValue(text)) { throw new UnityException("Dictionary doesnt contains text"); }
        foreach (var pair in dictionary) {
            if (text == pair.Value) {
                return pair.Key;
            }
        }
        throw new UnityException("Key not found and need it");
    }
}
