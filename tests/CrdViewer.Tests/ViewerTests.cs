/*
 * Reads the StartupUri from the copy of App.xaml in the test output and loads the viewer assembly.
 * It then checks that the assembly's compiled resources hold the matching .baml entry, from which
 * WPF loads the started window.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Xml.Linq;
using Xunit;

namespace CrdViewer.Tests
{
    public class ViewerTests
    {
        [Fact]
        public void TheWindowThatAppXamlStartsIsCompiledWhereWpfLooksForIt()
        {
            string startupUri = XDocument.Load(Path.Combine(System.AppContext.BaseDirectory, "Data", "App.xaml")).Root.Attribute("StartupUri").Value;
            var viewer = Assembly.LoadFrom(Path.Combine(System.AppContext.BaseDirectory, "CrdViewer.dll"));

            using var reader = new ResourceReader(viewer.GetManifestResourceStream("CrdViewer.g.resources"));
            var names = reader.Cast<DictionaryEntry>().Select(e => (string)e.Key).ToList();

            // The expected name is lowered before the comparison, to match resource keys kept in
            // lower case.
            Assert.Contains(Path.ChangeExtension(startupUri, ".baml").ToLowerInvariant(), names);
        }
    }
}
