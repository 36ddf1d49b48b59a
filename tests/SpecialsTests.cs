using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Special gems, their combinations and the obstacles on maps 21-31 (levels 20-30; all gems
    /// preset) and the tests' own maps 181-182, played through the host by real swaps. Each show is taken while the effect's cells
    /// are still empty, before the board drops and refills.
    /// </summary>
    public class SpecialsTests
    {
        static string[] Play(int level, string commands, string options = "")
        {
            return HostRun.Run("wait 5\nsend Goals OnClick\nwait 4\nshow\n" + commands, null, "--start GAMEPLAY --pack 0 --level " + level + " " + options).Split("> show");
        }

        /// <summary>The cell at x, y as show prints it, trimmed: mod (* frost, # lock), tile, backplane; "" when empty.</summary>
        static string Cell(string show, int x, int y)
        {
            return Regex.Match(show, "\n" + y + " ([^\n]*)").Groups[1].Value.PadRight(40).Substring(5 * x, 5).Trim();
        }

        static string Board(string show)
        {
            return string.Join(",", Enumerable.Range(0, 80).Select(i => Cell(show, i % 8, i / 8)));
        }

        static int Count(string show, string cell)
        {
            return Board(show).Split(',').Count(c => c == cell);
        }

        static void Empty(string show, int x0, int x1, int y0, int y1)
        {
            for (int x = x0; x <= x1; x++)
            {
                for (int y = y0; y <= y1; y++)
                {
                    Assert.True(Cell(show, x, y) == "", x + "," + y + " holds " + Cell(show, x, y));
                }
            }
        }

        [Theory]
        [InlineData(20, "2 1 2 0", 2, 0, "MR")] // 5 in a row: magic gem
        [InlineData(20, "2 4 2 3", 2, 3, "B|")] // a row of 4 by an upward swap: lightning along the swap
        [InlineData(20, "7 2 6 2", 6, 2, "O-")] // a column of 4 by a sideways swap
        [InlineData(20, "0 6 0 7", 0, 7, "G*")] // L: bomb
        [InlineData(20, "6 9 6 8", 6, 8, "P*")] // T: bomb
        [InlineData(29, "0 7 1 7", 1, 7, "P*")] // 4 in a line and 2 across: the bomb wins
        [InlineData(29, "5 9 5 8", 5, 8, "MB")] // 5 in a line and 2 across: the magic gem wins
        public void MatchesMakeTheSpecialOfTheirShape(int level, string swap, int x, int y, string made)
        {
            Assert.Equal(made, Cell(Play(level, "swap " + swap + "\nwait 0.3\nshow\n")[2], x, y));
        }

        [Theory]
        [InlineData("3 2 2 2", 0, 0, "R|")] // a falling gem completes a row of 4: lightning across the row
        [InlineData("7 3 7 2", 6, 0, "B-")] // ... a column of 4: lightning across the column
        public void CascadesMakeLightningAcrossTheirLine(string swap, int x, int y, string made)
        {
            Assert.Equal(made, Cell(Play(29, "swap " + swap + "\nwait 2\nshow\n")[2], x, y));
        }

        [Fact]
        public void SpecialsFireWhenMatchedOrHitUpToTheEdgeAndPastShields()
        {
            // The lightning at (0,5) is matched: its beam runs to the edge over a hole, a stone and
            // a frosted gem, and hits the bomb at (3,5), whose blast spares a frosted gem and a treasure.
            string[] line = Play(21, "swap 2 6 2 5\nwait 1.1\nshow\n");
            Assert.Equal("R-", Cell(line[1], 0, 5));
            Empty(line[2], 0, 3, 5, 5);
            Assert.Equal(new[] { ".", "S1", "G.", "" }, Enumerable.Range(4, 4).Select(x => Cell(line[2], x, 5)));
            Empty(line[2], 3, 4, 4, 4);
            Empty(line[2], 2, 3, 6, 6);
            Assert.Equal("TR", Cell(line[2], 2, 4));
            Assert.Equal("*G.", Cell(line[1], 4, 6));
            Assert.Equal("G.", Cell(line[2], 4, 6));
            Assert.Equal("B.", Cell(line[2], 4, 3));

            // A bomb matched in the corner clears what of its 3 x 3 lies on the board.
            string[] corner = Play(21, "swap 5 1 5 0\nwait 1\nshow\n");
            Empty(corner[2], 5, 7, 0, 0);
            Empty(corner[2], 6, 7, 1, 1);
            Assert.Equal("P.", Cell(corner[2], 5, 1));
            Assert.Equal("Y.", Cell(corner[2], 7, 2));

            // A lightning moved into a plain match of 3 fires once: the stone of 3 at the row's end wears to 2.
            Assert.Equal("S2", Cell(Play(180, "swap 3 0 4 0\nwait 1\nshow\n")[2], 0, 0));
        }

        [Fact]
        public void TheTimeGemAddsTenSecondsAndSpawnsInAnyColour()
        {
            // The time gem at (0,0) is matched half a second before the second show.
            string[] timed = Play(28, "swap 2 1 2 0\nwait 0.5\nshow\n");
            float[] left = timed.Skip(1).Select(t => float.Parse(Regex.Match(t, @"time left ([\d.]+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            Assert.InRange(left[1] - left[0], 9, 10);

            // The two magic gems clear the board; the refill brings time gems of more than one colour.
            string[] refilled = Play(28, "swap 6 5 6 4\nwait 5\nshow\n", "--seed 3");
            Assert.True(Regex.Matches(Board(refilled[2]), "[RGBOYP]t").Select(m => m.Value).Distinct().Count() > 1, Board(refilled[2]));
        }

        [Fact]
        public void SwappingTwoSpecialsCombinesThem()
        {
            // Bomb x bomb: a 5 x 5 blast around the cell swapped into, cut by the board's corner.
            string[] bombs = Play(22, "swap 0 1 1 1\nwait 1.1\nshow\n");
            Empty(bombs[2], 0, 3, 0, 3);
            Assert.All(new[] { Cell(bombs[2], 4, 0), Cell(bombs[2], 0, 4), Cell(bombs[2], 3, 4) }, c => Assert.NotEqual("", c));

            // Bomb x lightning: three rows wide, edge to edge.
            string[] wide = Play(22, "swap 3 5 4 5\nwait 0.8\nshow\n");
            Empty(wide[2], 0, 7, 4, 6);
            Assert.All(Enumerable.Range(0, 8), x => Assert.True(Cell(wide[2], x, 3) != "" && Cell(wide[2], x, 7) != ""));

            // Lightning x lightning: the row and the column of the cell swapped into.
            string[] cross = Play(22, "swap 6 8 7 8\nwait 1.2\nshow\n");
            Empty(cross[2], 0, 7, 8, 8);
            Empty(cross[2], 7, 7, 0, 9);
            Assert.NotEqual("", Cell(cross[2], 6, 9));

            // The magic gem takes the colour of the gem it is swapped with: the three oranges go.
            string[] colour = Play(23, "swap 3 4 2 4\nwait 1\nshow\n");
            Assert.Equal(3, Regex.Matches(Board(colour[1]), @"O\.").Count);
            Assert.DoesNotContain("O.", Board(colour[2]));
            Assert.Equal(Count(colour[1], "B*"), Count(colour[2], "B*"));

            // Magic x bomb: every blue gem becomes a bomb.
            string[] bombed = Play(23, "swap 3 4 4 4\nwait 1\nshow\n");
            Assert.Equal(Count(bombed[1], "B.") + 1, Count(bombed[2], "B*"));
            Assert.Equal(0, Count(bombed[2], "B."));

            // Magic x lightning: every yellow gem becomes a lightning, of each kind its switch holds.
            string[] lit = Play(23, "swap 3 4 3 5\nwait 1\nshow\n");
            Assert.Equal(0, Count(lit[2], "Y."));
            Assert.All(new[] { "Y-", "Y|", @"Y\", "Y/" }, k => Assert.Contains(k, Board(lit[2]).Split(',')));

            // Magic x magic: every gem on the board.
            string[] all = Play(23, "swap 3 4 3 3\nwait 1.8\nshow\n");
            Assert.Equal("b8", Cell(all[2], 7, 9));
            Assert.Equal(79, Count(all[2], ""));
        }

        [Fact]
        public void AMagicCombinationWhoseGemsMatchAsTheyTurnStillEndsItsTurn()
        {
            // The lightning swapped onto the magic gem's cell completes a row of four yellows, which
            // then turn into lightnings and match while the first of them is transforming.
            System.Threading.Tasks.Task<string[]> run = System.Threading.Tasks.Task.Run(() => Play(30, "swap 2 3 2 2\nwait 25\nshow\n"));
            Assert.True(run.Wait(60000), "the host froze");
            Assert.Contains("hint: swap", run.Result[2]);
        }

        [Fact]
        public void ObstaclesTakeNearbyClearsAndActAtTurnEnd()
        {
            // A match beside them: the lock and the frost go, the stone wears, the stone on a
            // backplane breaks and leaves the plane, the plane under the match loses a layer.
            string[] mods = Play(24, "swap 2 1 2 0\nwait 0.22\nshow\nwait 1.78\nshow\nswap 6 8 6 9\nwait 2\nshow\n");
            Assert.Equal(new[] { "#R.", "*G.", "S2", "R.b2", "S1b1", "U0" }, new[] { Cell(mods[1], 0, 0), Cell(mods[1], 0, 1), Cell(mods[1], 1, 1), Cell(mods[1], 1, 0), Cell(mods[1], 3, 0), Cell(mods[1], 6, 6) });
            Assert.Equal(new[] { "R.", "G.", "S1", "R.b1", "S0b1" }, new[] { Cell(mods[2], 0, 0), Cell(mods[2], 0, 1), Cell(mods[2], 1, 1), Cell(mods[2], 1, 0), Cell(mods[2], 3, 0) });
            Assert.Equal("S1", Cell(mods[3], 1, 1));
            Assert.Matches(@"^[RGBOYP]\.b1$", Cell(mods[3], 3, 0));
            // Mud takes one gem beside it each turn.
            Assert.Equal(new[] { "U1", "U0" }, new[] { Cell(mods[3], 6, 7), Cell(mods[3], 6, 6) });
            Assert.Equal(2, Regex.Matches(Board(mods[3]), "U").Count);
            Assert.Equal(3, Regex.Matches(Board(mods[4]), "U").Count);
            Assert.Equal("U1", Cell(mods[4], 6, 5));

            // An L made by a falling gem clears each of its cells once: the planes of 2 under it and
            // the frost of 2 beside it keep a layer, as under an L made by a swap.
            string[] fallen = Play(181, "swap 0 4 1 4\nwait 3\nshow\n");
            Assert.Equal(new[] { "R*b1", "P.b1", "*B." }, new[] { Cell(fallen[2], 0, 0), Cell(fallen[2], 0, 1), Cell(fallen[2], 1, 0) });

            // The monster moves onto a gem at the turn's end and leaves frost behind it.
            string[] monster = Play(25, "swap 2 1 2 0\nwait 2\nshow\n");
            Assert.Equal("X2", Cell(monster[1], 4, 5));
            Assert.Equal("X2", Cell(monster[2], 2, 5));
            Assert.Equal("*G.", Cell(monster[2], 4, 5));
            Assert.Single(Regex.Matches(Board(monster[2]), "X"));

            // The ice bomb counts down each turn, then explodes and frosts the cells around it,
            // but neither the locked cell nor the stone.
            string[] ice = Play(26, "swap 1 7 0 7\nwait 2\nshow\nswap 6 7 7 7\nwait 2\nshow\n");
            Assert.Contains("ice_bomb_text/Count: 2", ice[1]);
            Assert.Contains("ice_bomb_text/Count: 1", ice[2]);
            Assert.DoesNotContain("ice_bomb_text", ice[3]);
            Assert.Equal(new[] { "*Y.", "*B.", "*G.", "#G.", "S2" }, new[] { Cell(ice[3], 3, 2), Cell(ice[3], 4, 2), Cell(ice[3], 5, 2), Cell(ice[3], 3, 3), Cell(ice[3], 5, 3) });
            Assert.StartsWith("*", Cell(ice[3], 4, 3));
        }

        [Fact]
        public void TheBorderFollowsTheBoardsShape()
        {
            Assert.Contains("border: edges 36, fillers 64, corners 4, inner corners 0", Play(20, "")[1]);
            // One hole inside: four more edges and four inner corners around it.
            Assert.Contains("border: edges 40, fillers 64, corners 4, inner corners 4", Play(21, "")[1]);
        }
    }
}
