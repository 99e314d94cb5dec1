/*
 * Looks up display text by key, either in the current language or in a given one. It also exposes
 * the current UI culture name, German and Chinese checks, a settable add-in language, a sorted
 * string dictionary and a settings window.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace Framework
{
    public interface ILanguageManager
    {
        string GetDisplayText(string key);
        string GetDisplayText(string key, string lang);
        string CurrentUICultureName { get; }
        bool CurrentUICultureIsGerman { get; }
        bool CurrentUICultureIsChinese { get; }
        String GetSynchronizedErrorString();
        String AddinLanguage { get; set; }
        SortedDictionary<String, String> LanguageDictionary { get; }
        Window SettingsWindow { get; set; }
        bool MatchesMyselfString(string match);
    }
}
