/*
 * Tests XMLHelper reading a configurator.xml written to a fresh temporary directory into dialling
 * and codec rules, the CodecRules merge and its translation into setting names, ProviderType
 * lookup by name, and SettingsManager's address checks. The configurator text comes from
 * DiallingRulesTests.Configurator, with the G729 and ISAC values varied per test. Each test gets
 * its own directory, created in the constructor and deleted with all its contents in Dispose.
 */
using System;
using System.IO;
using Xunit;

namespace Framework.Tests
{
    /// <summary>
    /// The one-X configurator.xml read into the dial plan and codec settings, the codec merge handed to the engine,
    /// and the name and address rules the settings rest on.
    /// </summary>
    public class ConfigurationRulesTests : IDisposable
    {
        private readonly string engineDir = Path.Combine(Path.GetTempPath(), "engine-" + Guid.NewGuid().ToString("N"));

        public ConfigurationRulesTests()
        {
            TestLog.Register();
            Directory.CreateDirectory(engineDir);
        }

        public void Dispose()
        {
            Directory.Delete(engineDir, true);
        }

        /// <summary>
        /// Each override returns a fixed short key, so the dictionaries built by ToDictionary can
        /// be indexed by those keys in the asserts.
        /// </summary>
        private class EngineNames : SettingsNameMap
        {
            public override string OutsideLinePrefix { get { return "OLP"; } }
            public override string CountryCode { get { return "CC"; } }
            public override string AreaCode { get { return "AC"; } }
            public override string ExchangeCode { get { return "EC"; } }
            public override string InternationalPrefix { get { return "IP"; } }
            public override string LongDistancePrefix { get { return "LDP"; } }
            public override string ExtensionLengths { get { return "EL"; } }
            public override string NationalLengths { get { return "NL"; } }
            public override string LocalCallPrefix { get { return "LCP"; } }
            public override string ChkEnableISAC { get { return "ISAC"; } }
            public override string ChkISACSWBSupport { get { return "ISACSWB"; } }
            public override string ChkEnableG722 { get { return "G722"; } }
            public override string ChkEnableG729 { get { return "G729"; } }
            public override string ChkEnableCN { get { return "CN"; } }
            public override string ChkEnableG711Alaw { get { return "G711A"; } }
            public override string ChkEnableG711mulaw { get { return "G711U"; } }
            public override string MediaEncryptionParameters { get { return "MEP"; } }
            public override string EnableDialingRules { get { return "EDR"; } }
        }

        [Fact]
        public void XMLHelper_ReadsTheConfiguratorIntoDialPlanAndCodecs()
        {
            // The file is written with G729 as 1 and ISAC as 0; the test expects 1 to read as
            // G729PartlyEnabled and 0 to read as ISAC disabled.
            File.WriteAllText(Path.Combine(engineDir, "configurator.xml"), DiallingRulesTests.Configurator(codecG729: "1", codecISAC: "0"));
            XMLHelper helper = new XMLHelper();

            // The second argument is a data subdirectory that is never created; only the
            // configurator in engineDir is read.
            helper.EngineConfigured(engineDir, Path.Combine(engineDir, "data"));

            Assert.Equal("example.test", helper.SipDomain);
            // ToDictionary keys each value by the EngineNames property name for it, so
            // DialPlanPBXPrefix 555 appears under "EC" and the extension length 4 under "EL".
            StringStringDictionary plan = helper.GetDiallingRules().ToDictionary(new EngineNames());
            Assert.Equal("9", plan["OLP"]);
            Assert.Equal("613", plan["AC"]);
            Assert.Equal("555", plan["EC"]);
            Assert.Equal("4", plan["EL"]);
            CodecRules codecs = helper.GetCodecRules();
            Assert.Equal(CodecRules.G729TYPE.G729PartlyEnabled, codecs.ChkEnableG729);
            Assert.False(codecs.ChkEnableISAC);
            // CodecG722 0 in the file gives false, and EnableComfortNoise 1 gives true.
            Assert.False(codecs.ChkEnableG722);
            Assert.True(codecs.ChkEnableCN);
        }

        [Fact]
        public void XMLHelper_WithoutConfigurator_KeepsTheDefaultPlan()
        {
            XMLHelper helper = new XMLHelper();

            // With no configurator.xml in the directory, EngineConfigured returns false and the
            // helper keeps its defaults: country 1, area 1613 and G729 fully enabled, as asserted.
            Assert.False(helper.EngineConfigured(engineDir, engineDir));

            DiallingRules rules = helper.GetDiallingRules();
            Assert.Equal("1", rules.CountryCode);
            Assert.Equal("1613", rules.AreaCode);
            Assert.Equal(CodecRules.G729TYPE.G729FullyEnabled, helper.GetCodecRules().ChkEnableG729);
        }

        [Fact]
        public void CodecRules_MergeTakesTheUpdate_AndTheEngineGetsItsValues()
        {
            CodecRules rules = new CodecRules();
            // The update sets three values. The test expects the merge to copy those three and to
            // leave everything else in rules at its defaults.
            CodecRules update = new CodecRules { ChkEnableISAC = false, ChkEnableG729 = CodecRules.G729TYPE.G729Disabled, ChkEnableG711Alaw = false };

            rules.Merge(update);

            // The dictionary holds 7 entries. Booleans come out as "1" or "0", G729Disabled comes
            // out as "0", and the ISACSWB default gives "1".
            StringStringDictionary engine = rules.ToDictionary(new EngineNames());
            Assert.Equal("0", engine["ISAC"]);
            Assert.Equal("1", engine["ISACSWB"]);
            Assert.Equal("0", engine["G729"]);
            Assert.Equal("0", engine["G711A"]);
            Assert.Equal("1", engine["G711U"]);
            Assert.Equal(7, engine.Count);
        }

        [Fact]
        public void ProviderType_IsOneObjectPerNameWhateverTheCase()
        {
            // Lookup ignores case and returns the same instance for "iporest" and "IPORest". A
            // different name, even a substring such as "rest", yields a different object, and
            // ToString gives the upper-case name.
            Assert.Same(ProviderType.GetProviderType("iporest"), ProviderType.GetProviderType("IPORest"));
            Assert.NotSame(ProviderType.GetProviderType("rest"), ProviderType.GetProviderType("iporest"));
            Assert.Equal("CM323", ProviderType.GetProviderType("cm323").ToString());
        }

        [Theory]
        [InlineData("192.168.1.10", true, false)]
        [InlineData("0.0.0.0", false, false)]
        [InlineData("256.1.1.1", false, false)]
        [InlineData("10.0.0", false, false)]
        [InlineData("sip.example.test", false, true)]
        [InlineData("my-server.example.co", false, true)]
        [InlineData("-bad.example.test", false, false)]
        [InlineData("server", false, true)]
        public void SettingsManager_ChecksServerAddresses(string value, bool ip, bool fqdn)
        {
            Assert.Equal(ip, SettingsManager.IsValidIP(value));
            Assert.Equal(fqdn, SettingsManager.IsValidFqdn(value));
        }
    }
}
