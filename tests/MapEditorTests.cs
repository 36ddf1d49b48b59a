/*
 * Exercises the map editor and the map repair tool through the host. The first test builds a board
 * by clicking palette items and tapping cells, then saves it with three objectives. It checks that
 * a reset clears the board, that a load restores it, and that a saved map plays as a level. Those
 * maps go into the build's Resources/Maps and are deleted afterwards. The second test runs the
 * repair scene into a temporary folder and compares its map 2 with the shipped one.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    public class MapEditorTests
    {
        /// <summary>
        /// The maps folder beside the test build, where maps named in the editor are saved.
        /// </summary>
        static readonly string Maps = Path.Combine(AppContext.BaseDirectory, "Resources", "Maps");

        // Two holes, backplane 2, frost 2, lock 2, a blue gem, a red bomb, a red lightning, a stone of 3; mode 0, 20 moves, 5 gem types, stars.
        const string Board = "type Mode 0\nclick Shape\nclick Item#0\ntap 0 9\ntap 7 9\nclick Obstacle\nclick Item#2\ntap 3 3\nclick Item#5\ntap 4 4\n"
            + "click Item#8\ntap 5 5\nclick Gem\nclick Item#3\ntap 0 0\nclick Item#1\ntap 1 0\nclick Item#17\ntap 1 0\nclick Item#18\ntap 2 0\nclick Item#10\ntap 2 2\n"
            + "click Move\ntype LimitCount 20\ntype GemCount 5\ntype Star1 100\ntype Star2 200\ntype Star3 300\n";
        // The mode typed before the load gives way to the map's.
        const string SaveResetLoad = "click Save\nshow\nclick Reset\nshow\ntype Mode 1\nclick Load\nshow\n";

        /// <summary>What each `show` printed, without its time line.</summary>
        static string[] Shows(string output)
        {
            // Each part after a show prompt loses its first line (the time) and is cut at the next
            // prompt, so it holds only that show's text.
            return output.Split("> show\n").Skip(1).Select(s => s.Substring(s.IndexOf('\n') + 1).Split("\n> ")[0]).ToArray();
        }

        [Fact]
        public void AMapMadeInTheEditorIsSavedLoadedBackEqualAndPlaysAsALevel()
        {
            try
            {
                // One board, three maps: 91 with a treasure objective and collectors at (2,0) and
                // (5,0), 92 with a three-cell formation, 93 with backplanes and an empty gem
                // count. The last save names a folder that does not exist.
                string output = HostRun.Run(Board
                    + "click Treasure\ntype Treasure1 2\ntype Treasure2 1\ntap 2 0 Collectors\ntap 5 0 Collectors\ntype Name 91\n" + SaveResetLoad
                    + "click Formation\ntype FormationCount 2\ntap 0 0 FormationCells\ntap 1 1 FormationCells\ntap 4 2 FormationCells\ntype Name 92\n" + SaveResetLoad
                    + "click Backplane\ntype GemCount\ntype Name 93\nclick Save\ntype Name none/94\nclick Save\n", options: "--scene MapEditorScene");
                string[] shows = Shows(output);
                // Two SaveResetLoad runs with three shows each: after the save, after the reset,
                // after the load.
                Assert.Equal(6, shows.Length);
                Assert.Contains("0  B.   R*   R|  ", shows[0]);
                Assert.Contains("collectors: ..o..o..", shows[0]);
                Assert.Contains("Treasure2: [1]", shows[0]);
                Assert.Contains("formation (y 4..0): ..... | ..... | ....o | .o... | o....", shows[3]);
                Assert.Contains("EditorUI/Objective: Formation", shows[3]);
                foreach (int saved in new[] { 0, 3 })
                {
                    // A reset empties the limit, the objective cells and the gems; the load brings
                    // back the saved show exactly, mode included.
                    Assert.Contains("LimitCount: [0]", shows[saved + 1]);
                    Assert.DoesNotMatch(@"collectors:|formation \(", shows[saved + 1]);
                    Assert.DoesNotContain("B.", shows[saved + 1]);
                    Assert.Equal(shows[saved], shows[saved + 2]);
                }
                // The typed treasure counts 2 and 1 appear as this line's second and third values.
                Assert.Equal("1,2,1,0,0,0,1,0,0,1,0,0", File.ReadAllLines(Path.Combine(Maps, "91.txt"))[3]);
                // An empty gem count saves the default 6; a save that cannot write says so.
                Assert.Equal("0\t1\t20\t6\t100\t200\t300", File.ReadAllLines(Path.Combine(Maps, "93.txt"))[0]);
                Assert.Contains("Exception: DirectoryNotFoundException", output);

                // The saved board plays as a level: HUD 93, 20 moves, holes at both ends of row 9,
                // row 0's preset gems, and a mark just before cell (5,5).
                string play = HostRun.LastShow(HostRun.Run("wait 5\nsend Goals OnClick\nwait 4\nshow\n", options: "--start GAMEPLAY --pack 0 --level 92"));
                Assert.Contains("HUD/textLevel: 93", play);
                Assert.Contains("moves left 20, playing", play);
                Assert.Matches(@"9   \.  .{30}  \.  \n", play);
                Assert.Matches(@"\n0  B\.   R\*   R\|.*\n", play);
                Assert.Matches(@"\n5 .{25}#", play);
            }
            finally
            {
                // Runs even when an assert fails, so later runs do not find these maps.
                foreach (string map in new[] { "91", "92", "93" })
                {
                    File.Delete(Path.Combine(Maps, map + ".txt"));
                }
            }
        }

        [Fact]
        public void RepairMapsSumsTheTreasureCountsAndRecoloursTheTreasuresOfThePacksMaps()
        {
            // A fresh folder per run; --dir makes the tool write its repaired maps there.
            string dir = Path.Combine(Path.GetTempPath(), "match3-maps-" + Guid.NewGuid().ToString("N"));
            string output = HostRun.Run("wait 20\n", options: "--scene MapToolsScene --dir \"" + dir + "\"");
            string[] shipped = File.ReadAllLines(Path.Combine(Maps, "2.txt"));
            string[] repaired = File.ReadAllLines(Path.Combine(dir, "Maps", "2.txt"));
            // Deleted before the asserts, so a failing assert leaves nothing behind.
            Directory.Delete(dir, true);

            Assert.Equal("1,2,1,0,1,1,1,1,1,1,1,1", shipped[3]);
            Assert.Equal("1,3,0,0,1,1,1,1,1,1,1,1", repaired[3]);
            Assert.Equal(shipped[2].Replace("11,2,1", "11,1,1"), repaired[2]);
            Assert.Equal(shipped.Take(2), repaired.Take(2));
            // It starts without an exception (later, RepairMaps throws on each level that has no map of its own).
            Assert.DoesNotContain("Exception", output.Split("> wait")[0]);
            // AutoFillDatabase named level 181's map "182", so map 2 is found once, as level 1's.
            Assert.Contains("Found 1\n", output);
            Assert.DoesNotContain("Found 181", output);
        }
    }
}
