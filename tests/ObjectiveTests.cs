/*
 * Plays objective levels and Rush through the host and checks HUD counters, board rows and result
 * popups. Goals prints the Goals popup before closing it, so index [1] of each Play result is that
 * popup, and later indexes follow the test's own shows. Fail spends the move on a match that
 * misses the objective and declines the continue, so its show is the Failed popup. For Rush,
 * CoinSwap reads a printed board into a grid and searches it for a swap that collects a coin gem,
 * which the Rush test then plays.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The objectives on maps 41-48 (levels 40-47; all gems preset, "swap 7 9 7 8" is a match that
    /// misses the objective) and Rush, played through the host.
    /// </summary>
    public class ObjectiveTests
    {
        /// <summary>
        /// The show catches the Goals popup, with its objective and counters, before OnClick closes
        /// it.
        /// </summary>
        const string Goals = "wait 5\nshow\nsend Goals OnClick\nwait 4\n";
        /// <summary>
        /// Declining the continue sends the lost level to the Failed popup, which the show prints.
        /// </summary>
        const string Fail = "swap 7 9 7 8\nwait 3\nsend Continue Deny\nwait 5\nshow\n";

        static string[] Play(int level, string commands, string save = null)
        {
            return HostRun.Shows(HostRun.Run(Goals + commands, save, "--start GAMEPLAY --pack 0 --level " + level));
        }

        static string Row(string show, int y)
        {
            // The match includes the leading newline, then the row digit and a space, so cell x's
            // two characters sit at 4 + 5x.
            return Regex.Match(show, "\n" + y + " [^\n]*").Value;
        }

        [Fact]
        public void BackplanesCountDownAsTheirLastLayerBreaks()
        {
            // One second after the swap the last backplane layer is gone; six seconds more bring
            // the Complete popup.
            string[] won = Play(40, "swap 2 0 3 0\nwait 1\nshow\nwait 6\nshow\n");
            Assert.Contains("Summary/textObjective: Clean the board", won[1]);
            // The popup gives the count both as the goal (3) and as what remains (x3).
            Assert.Contains("BackplaneCounter(Clone)/textInfomation: 3", won[1]);
            Assert.Contains("BackplaneCounter(Clone)/textInfomation: x3", won[1]);
            Assert.Contains("Goals/Summary: score cross, objective cross", won[1]);
            Assert.DoesNotContain("b1", won[2]);
            Assert.Contains("BackplaneCounter(Clone)/successImage: done", won[2]);
            Assert.Contains("popup Complete", won[3]);

            // (2,0) has two layers: its first break leaves it counted.
            string[] failed = Play(41, "swap 2 0 3 0\nwait 3\nsend Continue Deny\nwait 5\nshow\n");
            // This map starts at 4; after its one move 2 remain, one of them the half-broken
            // (2,0).
            Assert.Contains("BackplaneCounter(Clone)/textInfomation: 4", failed[1]);
            Assert.Contains("popup Failed", failed[2]);
            // Cell (2,0) takes indexes 14 and 15 (3 for newline, digit and space, plus 2 × 5 + 1);
            // index 16, just after it, holds its layer count.
            Assert.Equal("b1", Row(failed[2], 0).Substring(16, 2));
            Assert.Single(Regex.Matches(Row(failed[2], 0), "b"));
            Assert.Contains("BackplaneCounter(Clone)/textInfomation: x2", failed[2]);
            Assert.Contains("Summary/textLimit: You have 0 moves.", failed[2]);
            Assert.Contains("Failed/Summary: score cross, objective cross", failed[2]);
        }

        [Fact]
        public void TreasuresReachTheBottomAndFlyToTheSlotOfTheirColour()
        {
            // Both treasures reach row 0 and leave, so two seconds later no T is on rows 0 or 1.
            string[] won = Play(42, "swap 4 0 5 0\nwait 2\nshow\nwait 6\nshow\n");
            Assert.Contains("Summary/textObjective: Collect treasures", won[1]);
            Assert.Contains("Treasure1/Count: 1", won[1]);
            Assert.Contains("Treasure2/Count: 1", won[1]);
            // Only the colours the map uses get a slot.
            Assert.DoesNotContain("Treasure3", won[1]);
            Assert.Contains("Treasure1/Count: x1", won[1]);
            Assert.DoesNotContain("T", Row(won[2], 0) + Row(won[2], 1));
            Assert.Contains("Treasure1/successImage: done", won[2]);
            Assert.Contains("Treasure2/successImage: done", won[2]);
            Assert.Contains("popup Complete", won[3]);

            string[] failed = Play(42, Fail);
            Assert.Contains("popup Failed", failed[2]);
            // The missed treasure keeps its count at x1.
            Assert.Contains("Treasure2/Count: x1", failed[2]);
            Assert.Contains("Failed/Summary: score cross, objective cross", failed[2]);
        }

        [Fact]
        public void AFormationCountsWhenASwapMakesItWithoutAMatch()
        {
            // The swap makes the pattern without a match: at 0.3 seconds row 4 already holds the
            // gems, and the counter completes later.
            string[] won = Play(44, "swap 4 4 5 4\nwait 0.3\nshow\nwait 2\nshow\nwait 20\nshow\n");
            Assert.Contains("Summary/textObjective: Create gem form", won[1]);
            Assert.Contains("FormationCounter(Clone): pattern ..... ..... ..... RR... RR...", won[1]);
            Assert.Contains("FormationCounter(Clone)/textInfomation: 1", won[1]);
            Assert.Contains("R.   R.   G.", Row(won[2], 4));
            Assert.Contains("FormationCounter(Clone)/successImage: done", won[3]);
            Assert.Contains("popup Complete", won[4]);

            string[] failed = Play(44, Fail);
            Assert.Contains("popup Failed", failed[2]);
            Assert.Contains("FormationCounter(Clone)/textInfomation: x1", failed[2]);
            Assert.Contains("Failed/Summary: score cross, objective cross", failed[2]);
        }

        [Fact]
        public void TheArcadeStarComesAfterTheBackplanesAndLeavesAtTheBottom()
        {
            // Map 47: rows 8 and 9 only; a lightning gem on row 8 drops row 9 into it.
            string[] won = Play(46, "swap 2 9 3 9\nwait 3\nshow\nswap 6 8 7 8\nwait 10\nshow\n");
            // The counter starts at 3, and no star is on rows 8 or 9 until the backplanes are
            // cleared. After the lightning the star sits on row 9, and by the end it has left at
            // the bottom.
            Assert.Contains("Summary/textObjective: Collect the Arcade Star", won[1]);
            Assert.Contains("ArcadeCounter(Clone)/textInfomation: 3", won[1]);
            Assert.DoesNotContain("T", Row(won[1], 9) + Row(won[1], 8));
            Assert.Contains("ArcadeCounter(Clone)/successImage: done", won[2]);
            Assert.Contains("TR", Row(won[2], 9));
            Assert.Contains("popup Complete", won[3]);
            Assert.DoesNotContain("T", Row(won[3], 9) + Row(won[3], 8));
        }

        [Fact]
        public void CheckerRules()
        {
            // Treasure: counted per colour; a preset treasure is taken from the stock, the rest spawn.
            string[] treasure = Play(43, "swap 4 0 5 0\nwait 2\nshow\n");
            // The goal for this colour is 2, and the preset treasure counts toward it, so one
            // remains. Exactly one TR is on the board, and no TG appears since that slot is done.
            Assert.Contains("Treasure1/Count: 2", treasure[1]);
            Assert.Contains("Treasure1/Count: x1", treasure[2]);
            Assert.Contains("Treasure2/successImage: done", treasure[2]);
            Assert.Single(Regex.Matches(treasure[2], "TR"));
            Assert.DoesNotContain("TG", treasure[2]);

            // Formation: the pattern is given at (3,3); a green square swings back and costs no move.
            string[] formation = Play(45, "swap 2 7 3 7\nwait 2\nshow\nswap 4 4 5 4\nwait 3\nshow\n");
            // The counter prints its five pattern rows.
            Assert.Contains("FormationCounter(Clone): pattern ..... ..... ..... RR... RR...", formation[1]);
            // The square swap swung back: row 7 is unchanged and the count stays at x2, while the
            // next swap completes one formation.
            Assert.Contains("moves left 3", formation[2]);
            Assert.Contains("B.   G.", Row(formation[2], 7));
            Assert.Contains("FormationCounter(Clone)/textInfomation: x2", formation[2]);
            Assert.Contains("moves left 2", formation[3]);
            Assert.Contains("FormationCounter(Clone)/textInfomation: x1", formation[3]);

            // Arcade: rows 8 and 9 are holes, so the star goes on row 7, the top one; no moves are left.
            string[] arcade = Play(47, "swap 2 0 3 0\nwait 3\nsend Continue Deny\nwait 5\nshow\n");
            // The star is on row 7, and the single swap used the only move.
            Assert.Contains("TR", Row(arcade[2], 7));
            Assert.Contains("popup Failed", arcade[2]);
            Assert.Contains("Failed/Summary: score cross, objective cross", arcade[2]);
        }

        static char At(char[,] c, int x, int y)
        {
            // Any cell outside the 8 × 10 board reads as '\0', which matches no gem, so runs stop
            // at the edge.
            return x >= 0 && x < 8 && y >= 0 && y < 10 ? c[x, y] : '\0';
        }

        /// <summary>A run of three through (x, y) that clears a gem next to a coin gem.</summary>
        static bool NextToCoin(char[,] c, int x, int y)
        {
            // Tries the horizontal and the vertical line through (x, y), extending both ways while
            // the letter repeats; a coin gem never forms a run.
            foreach ((int dx, int dy) in new[] { (1, 0), (0, 1) })
            {
                List<(int, int)> run = new List<(int, int)> { (x, y) };
                for (int s = -1; s <= 1; s += 2)
                {
                    for (int i = 1; c[x, y] != '$' && At(c, x + s * i * dx, y + s * i * dy) == c[x, y]; i++)
                    {
                        run.Add((x + s * i * dx, y + s * i * dy));
                    }
                }
                // A run of three or more counts when any of its cells has a coin gem directly
                // left, right, above or below.
                if (run.Count >= 3 && run.Exists(p => At(c, p.Item1 + 1, p.Item2) == '$' || At(c, p.Item1 - 1, p.Item2) == '$' || At(c, p.Item1, p.Item2 + 1) == '$' || At(c, p.Item1, p.Item2 - 1) == '$'))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>A swap on the shown Rush board that collects a coin gem.</summary>
        static string CoinSwap(string show)
        {
            char[,] c = new char[8, 10];
            for (int y = 0; y < 10; y++)
            {
                string row = Row(show, y);
                for (int x = 0; x < 8; x++)
                {
                    // A '$' in the colour place (4 + 5x) marks a coin gem, a '.' in the kind place
                    // (5 + 5x) keeps the colour letter, and anything else becomes a blank.
                    c[x, y] = row[4 + 5 * x] == '$' ? '$' : row[5 + 5 * x] == '.' ? row[4 + 5 * x] : ' ';
                }
            }
            for (int x = 0; x < 8; x++)
            {
                for (int y = 0; y < 10; y++)
                {
                    // Only right and down neighbours, so each pair is tried once; pairs reaching
                    // off the board are skipped.
                    foreach ((int x2, int y2) in new[] { (x + 1, y), (x, y + 1) })
                    {
                        if (At(c, x2, y2) == '\0')
                        {
                            continue;
                        }
                        (c[x, y], c[x2, y2]) = (c[x2, y2], c[x, y]);
                        // The grid is swapped in place for the check and swapped back before the
                        // next pair.
                        bool hit = NextToCoin(c, x, y) || NextToCoin(c, x2, y2);
                        (c[x, y], c[x2, y2]) = (c[x2, y2], c[x, y]);
                        if (hit)
                        {
                            return "swap " + x + " " + y + " " + x2 + " " + y2 + "\n";
                        }
                    }
                }
            }
            // With no coin swap found the result is empty, so no swap is played.
            return "";
        }

        [Fact]
        public void RushCollectsCoinsAndDoublesThemOnTheFreeContinue()
        {
            const string start = "wait 5\nsend Popups OpenLeaderBoard\nwait 1\nsend ModeSelect RushButton\nwait 3\nshow\n";
            string save = HostRun.NewSave();
            // The swap is read from a separate run's first board and played in the run with the
            // save, so the test relies on Rush starting on the same board in both.
            string swap = CoinSwap(HostRun.LastShow(HostRun.Run(start)));
            // Shows: [1] the start, [2] after the swap, [3] the Continue popup once time runs out,
            // [4] after the video adds time, [5] FinishRush.
            string output = HostRun.Run(start + swap + "wait 3\nshow\nwait 60\nshow\nsend Continue WatchVideo\nwait 3\nshow\nwait 40\nshow\n", save);
            string[] shows = HostRun.Shows(output);
            Assert.Contains("time left 5", shows[1]);
            Assert.Contains("$", shows[1]);
            Assert.Contains("RushCounter(Clone)/displayText: x0", shows[1]);
            // The coins are read from the final counter and must appear doubled, both in the
            // balance and in the popup.
            int coins = int.Parse(Regex.Match(shows[5], @"RushCounter\(Clone\)/displayText: x(\d+)").Groups[1].Value);
            Assert.True(coins > 0);
            Assert.Contains("popup Continue", shows[3]);
            Assert.Contains("time left 2", shows[4]);
            Assert.Contains("popup FinishRush", shows[5]);
            Assert.Contains("coins " + 2 * coins, shows[5]);
            Assert.Contains("FinishRush/textCoinCollected: +" + 2 * coins, shows[5]);
            string score = Regex.Match(shows[5], @"score (\d+)").Groups[1].Value;
            Assert.Contains("FinishRush/textBestScore: " + score, shows[5]);
            Assert.Contains("SubmitScore rush_high_score " + score, output);
            // Watching the video skips the interstitial ad.
            Assert.DoesNotContain("ShowInterstitialAd", output);

            // Declined: no coins doubled, the interstitial shows, the saved best score stays.
            output = HostRun.Run("wait 5\nsend ModeSelect RushButton\nwait 63\nsend Continue Deny\nwait 5\nshow\n", save);
            // Sixty-three seconds with no swap run the timer out, so this run scores 0 while the
            // best score from the same save remains.
            Assert.Contains("FinishRush/textBestScore: " + score, output);
            Assert.Contains("FinishRush/textScore: 0", output);
            Assert.Contains("FinishRush/textCoinCollected: +0", output);
            // The balance from the first run stays, with nothing added.
            Assert.Contains("coins " + 2 * coins, output);
            Assert.Contains("ShowInterstitialAd", output);
        }
    }
}
