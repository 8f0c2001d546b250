/*
 * Checks that every .dll resource embedded in the executable's assembly, Newtonsoft.Json.dll and
 * Stubs.dll among them, can be fetched through EmbeddedAssembly.Get by the full name it reports
 * after AutoLoad has run.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace NoMansSaveEditor.Tests
{
    public class EmbeddedAssemblyTests
    {
        [Fact]
        public void AutoLoadServesEachEmbeddedAssemblyByItsFullName()
        {
            var exe = typeof(EmbeddedAssembly).Assembly;
            var names = exe.GetManifestResourceNames().Where(n => n.EndsWith(".dll")).ToList();
            Assert.Contains("Newtonsoft.Json.dll", names);
            Assert.Contains("Stubs.dll", names);

            EmbeddedAssembly.AutoLoad();

            foreach (var name in names)
            {
                using (var stream = exe.GetManifestResourceStream(name))
                using (var bytes = new MemoryStream())
                {
                    stream.CopyTo(bytes);
                    // Loading the resource's own bytes gives the full name to look up without
                    // going through EmbeddedAssembly.
                    var fullName = Assembly.Load(bytes.ToArray()).FullName;
                    Assert.Equal(fullName, EmbeddedAssembly.Get(fullName)?.FullName);
                }
            }
        }
    }
}
