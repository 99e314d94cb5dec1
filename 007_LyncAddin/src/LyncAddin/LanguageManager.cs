/*
 * Looks up the add-in's display texts by key in the ResourceManager that createResourceManager
 * builds once in the constructor, for the culture name in addinLanguage or for one the caller
 * passes. addinLanguage starts as the current UI culture's name, and later changes come only
 * through AddinLanguage. When no text exists, or the culture name cannot be resolved, the key
 * itself is returned, so a caller always gets a string to show. LanguageDictionary probes the
 * neutral cultures once and caches those that have resources, and MatchesMyselfString recognizes
 * the "myself" placeholder names.
 */
namespace LyncAddin
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;
    using System.Windows;
    using Framework;
    using Galdevia.UCA.Logger;
    using Microsoft.Practices.ServiceLocation;

    /// <summary>
    /// The add-in's texts in the user's language, read from the string resources that createResourceManager names
    /// (the client-specific subclass names its own). A key without a text is shown as it is.
    /// </summary>
    public class LanguageManager : ILanguageManager
    {
        private const string LOGTAG = "LanguageManager: ";
        /// <summary>
        /// Prefix of the placeholder names; MatchesMyselfString appends each default phone type
        /// string of Tel to it.
        /// </summary>
        private const string MyselfString = "myself";

        private ResourceManager resourceManager;
        private string addinLanguage;
        /// <summary>
        /// Null until LanguageDictionary is first read, then cached and never rebuilt.
        /// </summary>
        private SortedDictionary<string, string> languageDictionary;

        public LanguageManager()
        {
            // A virtual call from the constructor, so a subclass override runs before that
            // subclass's own constructor body and must not rely on its fields.
            resourceManager = createResourceManager();
            // Captured once, so a later change of CultureInfo.CurrentUICulture does not change the
            // language used by GetDisplayText(key).
            addinLanguage = CultureInfo.CurrentUICulture.Name;
        }

        /// <summary>
        /// The resources the texts come from.
        /// </summary>
        protected virtual ResourceManager createResourceManager()
        {
            return new ResourceManager("LyncAddin.Strings", typeof(LanguageManager).Assembly);
        }

        public string GetDisplayText(string key)
        {
            return GetDisplayText(key, addinLanguage);
        }

        public string GetDisplayText(string key, string lang)
        {
            try
            {
                // A null or empty name falls back to the current UI culture, and an unknown name
                // makes the CultureInfo constructor throw, which the catch turns into returning
                // the key.
                CultureInfo culture = string.IsNullOrEmpty(lang) ? CultureInfo.CurrentUICulture : new CultureInfo(lang);
                // GetString gives null when neither the culture nor its parents hold the key, so
                // GetDisplayText("String_Options") then returns "String_Options".
                return resourceManager.GetString(key, culture) ?? key;
            }
            catch (Exception e)
            {
                if (e is OutOfMemoryException)
                {
                    throw;
                }
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "No text for " + key + ": " + e.Message);
                return key;
            }
        }

        public string CurrentUICultureName
        {
            // An AddinLanguage set to an empty string is reported as the current UI culture's
            // name.
            get { return string.IsNullOrEmpty(addinLanguage) ? CultureInfo.CurrentUICulture.Name : addinLanguage; }
        }

        public bool CurrentUICultureIsGerman
        {
            // A prefix test, so "de", "de-DE" and "de-AT" all count as German.
            get { return CurrentUICultureName.StartsWith("de", StringComparison.OrdinalIgnoreCase); }
        }

        public bool CurrentUICultureIsChinese
        {
            get { return CurrentUICultureName.StartsWith("zh", StringComparison.OrdinalIgnoreCase); }
        }

        public virtual string GetSynchronizedErrorString()
        {
            return GetDisplayText("String_ExitSignIn");
        }

        public string AddinLanguage
        {
            get { return addinLanguage; }
            set { addinLanguage = value; }
        }

        /// <summary>
        /// The languages the resources have texts in: display name -> culture name.
        /// </summary>
        public SortedDictionary<string, string> LanguageDictionary
        {
            get
            {
                if (languageDictionary == null)
                {
                    SortedDictionary<string, string> languages = new SortedDictionary<string, string>();
                    foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.NeutralCultures))
                    {
                        // Skipped because the invariant culture's set is the main resources, which
                        // would always be found.
                        if (culture.Equals(CultureInfo.InvariantCulture))
                        {
                            continue;
                        }
                        try
                        {
                            // tryParents is false, so only a culture with its own resources gives
                            // a set and does not borrow its parent's.
                            if (resourceManager.GetResourceSet(culture, true, false) != null)
                            {
                                // Keyed by the language's own name, such as "Deutsch" mapping to
                                // "de", so the dictionary sorts by what the user reads.
                                languages[culture.NativeName] = culture.Name;
                            }
                        }
                        catch (MissingManifestResourceException)
                        {
                        }
                    }
                    languageDictionary = languages;
                }
                return languageDictionary;
            }
        }

        public Window SettingsWindow { get; set; }

        /// <summary>
        /// True for the placeholder names ("myself" and a phone type) that stand for the user's own numbers.
        /// </summary>
        public bool MatchesMyselfString(string match)
        {
            if (string.IsNullOrEmpty(match))
            {
                return false;
            }
            // A name given with the AddinURI.SIP prefix is compared without it.
            string name = match.StartsWith(AddinURI.SIP, StringComparison.OrdinalIgnoreCase) ? match.Substring(AddinURI.SIP.Length) : match;
            foreach (string type in new[] { Tel.DEFAULTWORKSTRING, Tel.DEFAULTMOBILESTRING, Tel.DEFAULTHOMESTRING, Tel.DEFAULTOTHERSTRING })
            {
                if (string.Equals(name, MyselfString + type, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
