/*
 * Tests dialling rules built the way the configuration builds them at start-up. The test writes a
 * configurator.xml, and optionally a dialingRules.xml, into a temporary engine directory, and adds
 * registry values that point at that directory and at a per-test data path;
 * ConfigurationDataManager then reads it all. Numbers are checked through TelString, which uses
 * the static Tel.MyDiallingRules, and through DiallingRules directly. The Collection attribute
 * makes tests in that collection run one at a time because they share the static, and Dispose
 * clears it along with the registry key, the pattern files and both directories.
 */
using System;
using System.IO;
using System.Text;
using Microsoft.Win32;
using Xunit;

namespace Framework.Tests
{
    /// <summary>
    /// The numbers of the calls the user makes: the dial plan of the one-X configurator.xml and the pattern rules of its dialingRules.xml,
    /// read through the configuration as the add-in starts, turning numbers into E.164 and into what is dialled.
    /// </summary>
    [Collection("Tel.MyDiallingRules")]
    public class DiallingRulesTests : IDisposable
    {
        private readonly string productKey = "SOFTWARE\\Galdevia\\DiallingRulesTests-" + Guid.NewGuid().ToString("N");
        private readonly string engineDir = Path.Combine(Path.GetTempPath(), "engine-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The value starts with a directory separator, so appending it to the local application
        /// data folder names a new folder directly under that folder.
        /// </summary>
        private readonly string dataExtension = Path.DirectorySeparatorChar + "Galdevia-tests-data-" + Guid.NewGuid().ToString("N");

        public DiallingRulesTests()
        {
            TestLog.Register();
            Directory.CreateDirectory(engineDir);
        }

        public void Dispose()
        {
            Tel.MyDiallingRules = null;
            Registry.CurrentUser.DeleteSubKeyTree(productKey, false);
            // These are the same backslash-joined names the files were written under. Such names
            // need not lie inside engineDir or the data path, so they are deleted here by name
            // before the recursive directory deletes.
            foreach (string file in new[] { engineDir + "\\dialingRules.xml", DataPath() + "\\dialingRules.xml" })
            {
                if (File.Exists(file)) File.Delete(file);
            }
            Directory.Delete(engineDir, true);
            if (Directory.Exists(DataPath())) Directory.Delete(DataPath(), true);
        }

        private string DataPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + dataExtension;
        }

        /// <summary>
        /// A one-X engine configurator.xml, its settings in the engine's order, one per line
        /// </summary>
        internal static string Configurator(string codecG729 = "2", string codecISAC = "1")
        {
            // Pairs of element name and value, written in this order; only the two codec values
            // depend on the caller.
            string[][] settings =
            {
                new[] { "SipProxyServerList", "127.0.0.1" }, new[] { "SipControllerList", "127.0.0.1" }, new[] { "SipDomain", "example.test" },
                new[] { "DialPlanOutsideLineAccessCode", "9" }, new[] { "DialPlanCountryCode", "1" }, new[] { "DialPlanAreaCode", "613" },
                new[] { "DialPlanPBXPrefix", "555" }, new[] { "DialPlanLongDistanceAccessCode", "1" }, new[] { "DialPlanInternationalAccessCode", "011" },
                new[] { "DialPlanExtensionLengthList", "4" }, new[] { "DialPlanNationalPhoneNumbLengthList", "10" }, new[] { "UserEnableDialingRules", "1" },
                new[] { "DialPlanLocalCallPrefix", "613" }, new[] { "UserOverridePorts", "0" }, new[] { "UserOverridePortLow", "1024" },
                new[] { "UserOverridePortRange", "64511" }, new[] { "DscpForAudio", "46" }, new[] { "Layer2PriorityForAudio", "6" },
                new[] { "CodecISAC", codecISAC }, new[] { "CodecISACSW", "1" }, new[] { "CodecG722", "0" }, new[] { "CodecG729", codecG729 },
                new[] { "EnableComfortNoise", "1" }
            };
            StringBuilder xml = new StringBuilder("<OneXConfiguration>\n");
            foreach (string[] setting in settings)
            {
                // Each pair becomes <Name>value</Name> on its own line inside the
                // OneXConfiguration root element.
                xml.Append("  <").Append(setting[0]).Append('>').Append(setting[1]).Append("</").Append(setting[0]).Append(">\n");
            }
            return xml.Append("</OneXConfiguration>\n").ToString();
        }

        /// <summary>
        /// Writes the configurator, creates the data folder and, if asked, the pattern files, then
        /// the engine registry subkey naming the engine path and the data-path extension. Only
        /// after all of that is ConfigurationDataManager created, so that it reads them; its
        /// bootstrapper is null.
        /// </summary>
        private DiallingRules ConfiguredRules(bool withPatternFile)
        {
            File.WriteAllText(Path.Combine(engineDir, "configurator.xml"), Configurator());
            Directory.CreateDirectory(DataPath());
            if (withPatternFile)
            {
                // Three patterns: a type 1 rule for eight digits starting with 8 with subString
                // +1819 and deleteLength 1, a type 0 rule for +1819 followed by seven digits with
                // subString 8 and deleteLength 5, and a third rule with only a pattern.
                string patterns = "<DialingRules>\n"
                    + "<DialingRulesPattern><type>1</type><pattern>^8\\d{7}$</pattern><subString>+1819</subString><deleteLength>1</deleteLength><minLength>8</minLength><maxLength>8</maxLength></DialingRulesPattern>"
                    + "<DialingRulesPattern><type>0</type><pattern>^\\+1819\\d{7}$</pattern><subString>8</subString><deleteLength>5</deleteLength></DialingRulesPattern>"
                    + "<DialingRulesPattern><pattern>^7</pattern></DialingRulesPattern>"
                    + "</DialingRules>";
                // The code names its files as directory + backslash + name: Mono's file calls take that name as it is,
                // its XML reader maps the backslash to /. The engine's file is put under the name the code copies from; the copy under the
                // data path is read through the mapped name, so the test puts the same rules there: they are found only once the copy exists.
                File.WriteAllText(engineDir + "\\dialingRules.xml", patterns);
                File.WriteAllText(Path.Combine(DataPath(), "dialingRules.xml"), patterns);
            }
            using (RegistryKey engine = Registry.CurrentUser.CreateSubKey(productKey + "\\" + Constants.ENGINE_REGISTRY_SUBKEY))
            {
                engine.SetValue(Constants.RegistryCommonEnginePath, engineDir);
                engine.SetValue(Constants.ONE_X_REGISTRY_DATA_PATH_EXTENSION, dataExtension);
            }
            // The manager is created only for its DiallingRules, with no bootstrapper.
            IConfigurationDataManager config = new ConfigurationDataManager(null, new RegistryHelper(productKey, productKey + "-x64"));
            return config.DiallingRules;
        }

        [Fact]
        public void MakeCall_NumbersBecomeE164AndDialable_WithTheConfiguratorDialPlan()
        {
            // TelString reads the static rules, so they are set before any TelString is made.
            Tel.MyDiallingRules = ConfiguredRules(false);

            // on the user's own PBX (exchange 555): dialled as the extension
            TelString pbx = new TelString("555-0123");
            Assert.Equal("+16135550123", pbx.E164);
            // The exchange 555 matches the PBX prefix, so only the four-digit extension is
            // dialled.
            Assert.Equal("0123", pbx.DiallableNumber);

            TelString local = new TelString("(613) 444 0123");
            Assert.Equal("+16134440123", local.E164);
            Assert.Equal("96134440123", local.DiallableNumber);

            TelString longDistance = new TelString("1-819-444-0123");
            Assert.Equal("+18194440123", longDistance.E164);
            // Long distance: 9, then the number including its leading 1.
            Assert.Equal("918194440123", longDistance.DiallableNumber);

            TelString international = new TelString("011 44 20 7123 4567");
            Assert.Equal("+442071234567", international.E164);
            // International: 9, the access code 011, then 442071234567 without the plus.
            Assert.Equal("9011442071234567", international.DiallableNumber);
        }

        [Fact]
        public void SimpleRules_TurnExtensionsNationalAndLongDistanceNumbersIntoE164()
        {
            DiallingRules rules = ConfiguredRules(false);

            // Four digits match the extension length and get +1, 613 and 555 in front. Eleven
            // digits starting with 1 just gain the +, and ten digits gain +1, so both give
            // +18195551234.
            Assert.Equal("+16135551234", rules.NormalizeUri("1234", true));
            Assert.Equal("+18195551234", rules.NormalizeUri("18195551234", true));
            Assert.Equal("+18195551234", rules.NormalizeUri("8195551234", true));
            // The test expects the last four digits back only when the E.164 number carries the
            // +1613555 prefix, and null for any other prefix.
            Assert.Equal("1234", rules.MightBeExtention("+16135551234"));
            Assert.Null(rules.MightBeExtention("+18195551234"));
            // 3 is below the extension length of 4.
            Assert.True(rules.LengthLessThanExtentionLength(3));
        }

        [Fact]
        public void AnInternationalNumber_BecomesE164_WhenTheRulesHaveNoOutsideLineOrLongDistancePrefix()
        {
            // A new DiallingRules with only the international prefix set: 0049301234567 loses the
            // 00 and gains a +, giving +49301234567.
            DiallingRules rules = new DiallingRules();
            rules.InternationalPrefix = "00";

            Assert.Equal("+49301234567", rules.NormalizeUri("0049301234567", true));
        }

        [Fact]
        public void PatternRules_FromDialingRulesXml_ComeFirst_ThenTheSimpleRules()
        {
            DiallingRules rules = ConfiguredRules(true);

            Assert.True(File.Exists(DataPath() + "\\dialingRules.xml"));
            Assert.True(rules.HasPatternMatch());
            // Worked example with the type 1 rule: 85550123 is eight digits starting with 8, so
            // deleting 1 digit leaves 5550123 and +1819 in front gives +18195550123. The type 0
            // rule reverses it: deleting the 5 characters +1819 leaves 5550123, and 8 in front
            // gives 85550123.
            Assert.Equal("+18195550123", rules.NormalizeUri("85550123", true));
            Assert.Equal("85550123", rules.NormalizeToDialable("+18195550123"));
            // no pattern matches: the simple rules take over
            Assert.Equal("+16135550123", rules.NormalizeUri("6135550123", true));
            // +442071234567 matches none of the patterns, so the simple rules dial 9, then 011,
            // then the digits.
            Assert.Equal("9011442071234567", rules.NormalizeToDialable("+442071234567"));
        }

        [Fact]
        public void MergeTakesTheSetValues_EqualsComparesThePlan()
        {
            // The rules set only CountryCode and AreaCode; the update sets AreaCode and
            // OutsideLinePrefix.
            DiallingRules rules = new DiallingRules();
            rules.CountryCode = "1";
            rules.AreaCode = "613";
            DiallingRules update = new DiallingRules();
            update.AreaCode = "819";
            update.OutsideLinePrefix = "9";

            // The merge copies the values the update set and keeps CountryCode, which the update
            // left unset.
            rules.Merge(update);

            Assert.Equal("1", rules.CountryCode);
            Assert.Equal("819", rules.AreaCode);
            Assert.Equal("9", rules.OutsideLinePrefix);
            DiallingRules same = new DiallingRules();
            same.CountryCode = "1";
            same.AreaCode = "819";
            same.OutsideLinePrefix = "9";
            // Equals compares the plan values rather than identity: a separate object with the
            // same three values is equal, and changing one prefix makes it unequal.
            Assert.True(rules.Equals(same));
            same.OutsideLinePrefix = "8";
            Assert.False(rules.Equals(same));
        }
    }
}
