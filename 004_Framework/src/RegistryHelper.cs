using System;
using System.Diagnostics;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Win32;

namespace Framework
{
    /// <summary>
    /// Reads and writes the add-in's values in the registry.
    /// A value is looked up under the product key of the current user first (the user's own settings
    /// and what the servers pushed), then under the product key of the machine (what the installer
    /// and the administrator set), 32-bit view first, then the Wow6432Node view.
    /// Values are always written for the current user.
    /// </summary>
    public class RegistryHelper
    {
        private const string LOGTAG = "RegistryHelper: ";

        private readonly string productKeyPath;
        private readonly string productKeyX64Path;

        #region Constructors

        public RegistryHelper()
            : this(Constants.LYNC2013ADDIN_REGISTRY_PATH, Constants.LYNC2013ADDIN_X64_REGISTRY_PATH)
        {
        }

        public RegistryHelper(string productKeyPath, string productKeyX64Path)
        {
            this.productKeyPath = productKeyPath;
            this.productKeyX64Path = productKeyX64Path;
        }

        #endregion

        /// <summary>
        /// The product key, under HKCU and HKLM.
        /// </summary>
        public string ProductKeyPath
        {
            get { return productKeyPath; }
        }

        #region Reading

        /// <summary>
        /// Returns the value of name under the product key (or its subKey when not null), or null when absent.
        /// </summary>
        public object GetValue(string subKey, string name)
        {
            object value = GetValue(Registry.CurrentUser, Combine(productKeyPath, subKey), name);
            if (value == null)
            {
                value = GetValue(Registry.LocalMachine, Combine(productKeyPath, subKey), name);
            }
            if (value == null)
            {
                value = GetValue(Registry.LocalMachine, Combine(productKeyX64Path, subKey), name);
            }
            return value;
        }

        /// <summary>
        /// Returns the value of name under keyPath of root, or null when the key or the value is absent.
        /// </summary>
        public object GetValue(RegistryKey root, string keyPath, string name)
        {
            try
            {
                using (RegistryKey key = root.OpenSubKey(keyPath))
                {
                    return key == null ? null : key.GetValue(name);
                }
            }
            catch (Exception e)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Cannot read " + keyPath + "\\" + name + ": " + e.Message);
                return null;
            }
        }

        public string GetString(string subKey, string name, string defaultValue)
        {
            object value = GetValue(subKey, name);
            return value == null ? defaultValue : value.ToString();
        }

        public int GetInt(string subKey, string name, int defaultValue)
        {
            int result;
            object value = GetValue(subKey, name);
            if (value is int)
            {
                return (int)value;
            }
            return (value != null && Int32.TryParse(value.ToString(), out result)) ? result : defaultValue;
        }

        /// <summary>
        /// Reads a flag stored as a DWORD (0/1) or as a string ("true"/"false", "1"/"0").
        /// </summary>
        public bool GetBool(string subKey, string name, bool defaultValue)
        {
            return ToBool(GetValue(subKey, name), defaultValue);
        }

        public static bool ToBool(object value, bool defaultValue)
        {
            if (value == null)
            {
                return defaultValue;
            }
            if (value is int)
            {
                return (int)value != 0;
            }
            string text = value.ToString().Trim();
            bool result;
            if (Boolean.TryParse(text, out result))
            {
                return result;
            }
            int number;
            return Int32.TryParse(text, out number) ? number != 0 : defaultValue;
        }

        /// <summary>
        /// True when the current user has the product key (or its subKey) with at least one value.
        /// </summary>
        public bool UserKeyHasValues(string subKey)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Combine(productKeyPath, subKey)))
            {
                return key != null && key.ValueCount > 0;
            }
        }

        #endregion

        #region Writing

        /// <summary>
        /// Writes name = value under the current user's product key (or its subKey when not null).
        /// </summary>
        public void SetValue(string subKey, string name, object value)
        {
            SetValue(Registry.CurrentUser, Combine(productKeyPath, subKey), name, value);
        }

        public void SetValue(RegistryKey root, string keyPath, string name, object value)
        {
            try
            {
                using (RegistryKey key = root.CreateSubKey(keyPath))
                {
                    if (value is bool)
                    {
                        value = value.ToString();
                    }
                    key.SetValue(name, value ?? String.Empty);
                }
            }
            catch (Exception e)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Cannot write " + keyPath + "\\" + name + ": " + e.Message);
            }
        }

        #endregion

        private static string Combine(string keyPath, string subKey)
        {
            return String.IsNullOrEmpty(subKey) ? keyPath : keyPath + "\\" + subKey;
        }
    }
}
