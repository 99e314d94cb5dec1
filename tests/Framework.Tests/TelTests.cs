/*
 * These tests cover how numbers and uris are parsed and compared. TelString splits free text into
 * an E.164 number, a hash suffix, an extension and an extension hash, and rebuilds a tel: uri from
 * them. TelURI reads the ";ext=" and "phone-context" forms. AddinURI.Create picks the subclass
 * from the shape of the string. ContactDictionary and IntelligentEquals decide which uris count as
 * the same party, and ParseCalleeString splits a callee list into parties.
 */
using System.Collections.Generic;
using Xunit;

namespace Framework.Tests
{
    /// <summary>
    /// The numbers and uris the calls and contacts are keyed by: the parts of a tel string, the tel: uris Lync writes,
    /// and which AddinURIs count as the same party.
    /// </summary>
    [Collection("Tel.MyDiallingRules")]
    public class TelTests
    {
        public TelTests()
        {
            TestLog.Register();
        }

        /// <summary>
        /// Worked cases: with spaces and brackets removed, "+1 (303) 555-7373#99" gives E164
        /// +13035557373 and hash #99. "123/abc(c)x42##888" has no leading "+", so E164 is null, yet
        /// Original keeps "123" with the extension 42 and the extension hash ##888. In
        /// "5555551234xx44211x#23#" the extension is 44211 and the trailing "x#23#" is absent from
        /// Original.
        /// </summary>
        [Theory]
        [InlineData("+13035557373x18888", "+13035557373", null, "18888", null, "tel:+13035557373x18888")]
        [InlineData("+13035557373x42#888", "+13035557373", null, "42", "#888", "tel:+13035557373x42#888")]
        [InlineData("123/abc(c)x42##888", null, null, "42", "##888", "tel:123x42##888")]
        [InlineData("+1 (303) 555-7373#99", "+13035557373", "#99", null, null, "tel:+13035557373#99")]
        [InlineData("5555551234xx44211x#23#", null, null, "44211", null, "tel:5555551234x44211")]
        public void TelString_SplitsNumberExtensionAndHash(string text, string e164, string hash, string ext, string extHash, string original)
        {
            // All the splitting happens in the constructor; the properties only read back what it
            // stored.
            TelString tel = new TelString(text);

            Assert.Equal(e164, tel.E164);
            Assert.Equal(hash, tel.Hash);
            Assert.Equal(ext, tel.Ext);
            Assert.Equal(extHash, tel.ExtHash);
            Assert.Equal(original, tel.Original);
        }

        [Fact]
        public void TelString_UnknownAndEmptyNumbers()
        {
            TelString unknown = new TelString("#1234");
            // A string holding only a hash part equals the unknown-number constant. Its
            // DiallableNumber only has to begin with the constant's, so anything after that prefix
            // is not fixed by this test.
            Assert.Equal(Tel.UNKNOWNNUMBERTEL, unknown);
            Assert.StartsWith(Tel.UNKNOWNNUMBERTEL.DiallableNumber, unknown.DiallableNumber);
            // A whitespace-only number counts as empty, while Create on "" returns null instead of
            // an empty uri.
            Assert.True(Tel.IsNullOrEmpty(new TelString("  ")));
            Assert.True(AddinURI.IsNullOrEmpty(Tel.EMPTY));
            Assert.Null(AddinURI.Create(""));
        }

        [Fact]
        public void TelURI_ReadsLyncForms()
        {
            // The ";ext=" parameter becomes Ext. DisplayNumber joins number and extension with
            // "x", and IPODialableNumber is the extension alone.
            TelURI withExt = new TelURI("tel:+13035551234;ext=18888");
            Assert.Equal("+13035551234", withExt.E164);
            Assert.Equal("18888", withExt.Ext);
            Assert.Equal("+13035551234x18888", withExt.DisplayNumber);
            Assert.Equal("18888", withExt.IPODialableNumber);

            // The phone-context number is not taken as E164, and Uri drops the parameter, leaving
            // "tel:17373".
            TelURI extension = new TelURI("tel:17373;phone-context=+13035551212");
            Assert.Null(extension.E164);
            Assert.Equal("17373", extension.Ext);
            Assert.Equal("tel:17373", extension.Uri);
        }

        [Fact]
        public void AddinURI_CreatesTheKindOfTheString_AndKeysParticipantsByParty()
        {
            // FriendlyName is the user part before "@". A string without a scheme but with "@" is
            // still made a sip uri.
            AddinURI sip = AddinURI.Create("sip:Alice@Example.test");
            Assert.True(sip.IsSip);
            Assert.Equal("Alice", sip.FriendlyName);
            Assert.True(AddinURI.Create("bob@example.test").IsSip);
            Assert.IsType<TelURI>(AddinURI.Create("tel:+13035551234"));
            Assert.IsType<TelString>(AddinURI.Create("303-555-1234"));

            // The values are null because only key lookup is tested. Lookups ignore the case of
            // both scheme and address, and a spaced TelString finds the tel: uri with the same
            // digits.
            ContactDictionary participants = new ContactDictionary();
            participants.Add(sip, null);
            participants.Add(AddinURI.Create("tel:+13035551234"), null);
            Assert.True(participants.ContainsKey(AddinURI.Create("SIP:alice@example.test")));
            Assert.True(participants.ContainsKey(new TelString("+1 303 555 1234")));
            Assert.False(participants.ContainsKey(AddinURI.Create("sip:bob@example.test")));

            // the same number with and without its extension is the same line; the extension alone is another party
            Assert.True(new TelString("+13035551234x100").IntelligentEquals(new TelURI("tel:+13035551234")));
            // Two bare extensions with different digits are different parties, but a bare
            // extension matches a tel: uri string with the same digits.
            Assert.False(new TelString("x100").IntelligentEquals(new TelString("x200")));
            Assert.True(new TelString("x100").IntelligentEquals("tel:100"));
        }

        [Fact]
        public void ParseCalleeString_SplitsTheParties_KeepingTelParameters()
        {
            // Both ";" and "," separate parties, but ";phone-context=..." stays with the tel:
            // entry before it. That gives three callees, not four.
            List<AddinURI> callees = AddinURI.ParseCalleeString("sip:alice@example.test;tel:17373;phone-context=+13035551212, sip:bob@example.test");

            Assert.Equal(3, callees.Count);
            Assert.Equal("sip:alice@example.test", callees[0].Uri);
            Assert.Equal("17373", ((Tel)callees[1]).Ext);
            Assert.Equal("sip:bob@example.test", callees[2].Uri);
        }
    }
}
