/*
 * Checks that every resource key the program looks up is defined. It gathers each x:Key in the
 * English language table and App.xaml, then collects the keys that are wanted: string literals
 * passed to TryFindResource in .cs files, DynamicResource and StaticResource names in .xaml files,
 * the two image styles, and each enum name less "Enum_". The assertion lists any wanted key with
 * no definition.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using IXDEMEX.Base;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// A key that the code looks up and no dictionary defines makes a dialog throw before it opens.
    /// </summary>
    public class ResourceKeyTests
    {
        private static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

        [Fact]
        public void EveryLookedUpKeyIsDefined()
        {
            string src = FindSource();
            // Only en.xaml stands for the language tables, so a key missing from another table
            // passes; an x:Key on any element counts.
            HashSet<string> defined = new HashSet<string>(
                new[] { "Language/en.xaml", "App.xaml" }
                    .SelectMany(f => XDocument.Load(Path.Combine(src, f)).Descendants())
                    .Select(e => (string)e.Attribute(Xaml + "Key"))
                    .Where(k => k != null));

            // The regex catches only literal keys, so keys built at run time, as MessageText does,
            // are added by hand below.
            IEnumerable<string> wanted =
                Matches(src, "*.cs", "TryFindResource\\(\"([^\"]+)\"\\)")
                .Concat(Matches(src, "*.xaml", "(?:Dynamic|Static)Resource\\s+([\\w.]+)"))
                // The image styles that the message dialog looks up by name.
                .Concat(new[] { "TpuIcon", "WarningTemplate" })
                // ResultMessBox and QuestionMessBox: each member's name less "Enum_".
                .Concat(Enum.GetNames(typeof(EnumTpudllRet)).Concat(Enum.GetNames(typeof(EnumQuestion)))
                    .Select(n => n.Replace("Enum_", string.Empty)));

            // Distinct reports a key used in several places once.
            Assert.Empty(wanted.Where(k => !defined.Contains(k)).Distinct());
        }

        private static IEnumerable<string> Matches(string src, string pattern, string regex)
        {
            // Files under an obj folder are left out of the scan; group 1 is the captured key.
            return Directory.GetFiles(src, pattern, SearchOption.AllDirectories)
                .Where(f => !f.Contains(Path.DirectorySeparatorChar + "obj" + Path.DirectorySeparatorChar))
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), regex).Select(m => m.Groups[1].Value));
        }

        private static string FindSource()
        {
            DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
            // Climbs from the test's output folder; with no src/Security.csproj above it, dir
            // becomes null and the loop throws.
            while (!File.Exists(Path.Combine(dir.FullName, "src", "Security.csproj")))
            {
                dir = dir.Parent;
            }
            return Path.Combine(dir.FullName, "src");
        }
    }
}
