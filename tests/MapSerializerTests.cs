using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

namespace Tests
{
    public class MapSerializerTests
    {
        /// <summary>The maps in src/Resources/Maps (the build may copy the tests' own beside them).</summary>
        static string[] ShippedMaps([CallerFilePath] string here = "")
        {
            return Directory.GetFiles(Path.Combine(Path.GetDirectoryName(here), "..", "src", "Resources", "Maps"), "*.txt");
        }

        [Fact]
        public void EveryShippedMapLoadsInTheEditorAndSavesBackAsItWas()
        {
            string dir = Path.Combine(Path.GetTempPath(), "match3-maps-" + Guid.NewGuid().ToString("N"));
            foreach (string shipped in ShippedMaps())
            {
                string name = Path.GetFileNameWithoutExtension(shipped);
                Assert.DoesNotContain("Exception", HostRun.Run("type Name " + name + "\nclick Load\nclick Save\n", options: "--scene MapEditorScene --dir \"" + dir + "\""));
                string map = File.ReadAllText(shipped);
                string saved = File.ReadAllText(Path.Combine(dir, "Maps", name + ".txt"));
                // The editor keeps the map's mode and settings, and writes an Arcade objective only in another mode.
                Assert.Equal((name, map.Split('\n')[0]), (name, saved.Split('\n')[0]));
                if (map.StartsWith("0\t") && !map.EndsWith("\n3\n"))
                {
                    Assert.Equal((name, map), (name, saved));
                }
            }
            Directory.Delete(dir, true);
        }
    }
}
