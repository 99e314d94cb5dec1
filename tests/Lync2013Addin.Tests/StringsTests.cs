/*
 * Checks that every String_ key quoted in the add-in's source folders has a non-empty text in the
 * Strings resources, read through a ResourceManager over the bootstrapper's assembly. It also
 * checks that one text formats as expected. The source folders are found by walking up from the
 * test's base directory to the one holding the solution file.
 */
using System;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text.RegularExpressions;
using Xunit;

namespace Lync2013Addin.Tests
{
    /// <summary>
    /// The texts that LanguageManager loads (resources Lync2013Addin.Strings).
    /// </summary>
    public class StringsTests
    {
        [Fact]
        public void EveryTextTheAddinShows_HasAnEnglishText()
        {
            DirectoryInfo root = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(root.FullName, "Galdevia.sln")))
            {
                root = root.Parent;
            }
            // read as LanguageManager reads them
            ResourceManager strings = new ResourceManager("Lync2013Addin.Strings", typeof(Lync2013Addin.LyncBootstrapper).Assembly);
            // The pattern takes quoted literals that start with String_ and end in a letter or
            // digit, so a literal ending in an underscore is not a key. Distinct looks each key up
            // once.
            string[] missing = new[] { "002_Lync2013Addin", "006_Lync2013Addin", "007_LyncAddin", "004_Framework" }
                .SelectMany(part => Directory.GetFiles(Path.Combine(root.FullName, part), "*.cs", SearchOption.AllDirectories))
                .SelectMany(file => Regex.Matches(File.ReadAllText(file), "\"(String_[A-Za-z0-9_-]*[A-Za-z0-9])\"").Cast<Match>().Select(m => m.Groups[1].Value))
                .Distinct()
                .Where(key => string.IsNullOrEmpty(strings.GetString(key)))
                .ToArray();

            Assert.Empty(missing);
            Assert.Equal("Your certificate expires in 3 days.", string.Format(strings.GetString("String_CertificateExpiresInDays"), 3));
        }
    }
}
