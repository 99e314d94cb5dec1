/*
 * Keeps a process-wide list of function names and uses it to filter a dictionary of available
 * functions down to the configured ones. The list is static and shared by every caller:
 * GetConfiguredFunctions appends a fixed set of defaults, SetConfiguredFunctions replaces the
 * contents, and the other two methods read it.
 */
using System.Collections.Generic;

namespace Framework
{
    public class SupportedFunctionsManager
    {
        private static List<string> configuredFuctions = new List<string>();

        private SupportedFunctionsManager()
        {}

        public static void GetConfiguredFunctions()
        {   
            // Names are appended and never cleared here, so each call adds all eight names again.
            configuredFuctions.Add("answer");
            configuredFuctions.Add("redirect");
            configuredFuctions.Add("hold");
            configuredFuctions.Add("retrieve");
            configuredFuctions.Add("disconnect");
            configuredFuctions.Add("generate_dtmf");
            // List.Contains uses case-sensitive string equality, so isThisFuctionEnabled matches
            // only "Mute" with a capital M.
            configuredFuctions.Add("Mute");
            configuredFuctions.Add("speakervolumecontrol");
        }

        public static void SetConfiguredFunctions(IList<string> supportedFunctions)
        {
            configuredFuctions.Clear();

            foreach (string function in supportedFunctions)
            {
                configuredFuctions.Add(function);
            }   
        }

        public static StringStringDictionary GetSupportedFunctions(StringStringDictionary availableFunctions)
        {
            StringStringDictionary supportedFunctions = new StringStringDictionary();

            // The result follows the configured order and leaves out configured names that are not
            // available.
            foreach (string function in configuredFuctions)
            {
                if (availableFunctions.ContainsKey(function))
                {
                    supportedFunctions.Add(function, availableFunctions[function]);
                }
            }

            return supportedFunctions;
        }

        public static bool isThisFuctionEnabled(string function)
        {
            return configuredFuctions.Contains(function);
        }
    }
}
