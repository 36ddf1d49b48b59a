/*
 * Drives the host through challenge mode from menu to result: each test feeds a command script to
 * a fresh host process, splits its output at each show, and checks the printed popups, board rows,
 * HUD text and save file. Level starts a level directly and closes its Goals popup, so index [1]
 * of its result is the test's first show. Tests that begin with Menu start at the mode select
 * instead. Passing one save path to several runs carries coins, settings and progress between
 * processes, which is how persistence is checked.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Challenge levels from the menu to their result. Maps (level = map - 1): 11 ten moves, won by the
    /// match on row 0 (swap 2 0 2 1); 12 two areas, no move left after that match; 13 one Y shape
    /// of each kind and a magic gem; 14 one move, the same win or a match elsewhere (swap 5 9 5 8);
    /// 15 as 11 with 10 seconds; 16 the row-0 match fires a lightning.
    /// </summary>
    public class ChallengeTests
    {
        /// <summary>
        /// Gives the host five seconds to reach the mode select before any command.
        /// </summary>
        const string Menu = "wait 5\n";
        /// <summary>
        /// Closes the Goals popup that opens each level, then waits three seconds so the board
        /// takes swaps.
        /// </summary>
        const string Play = "wait 5\nsend Goals OnClick\nwait 3\n";
        /// <summary>
        /// The row-0 match from the class summary; six seconds cover its cascade and the result
        /// popup on the maps it wins.
        /// </summary>
        const string Win = "swap 2 0 2 1\nwait 6\n";

        static string[] Level(int level, string commands, string save = null, string options = "")
        {
            // The level is the zero-based index, so 12 plays map 13 and shows as level 13; any
            // test options go before the start flags.
            return HostRun.Shows(HostRun.Run(Play + commands, save, options + " --start GAMEPLAY --level " + level));
        }

        [Fact]
        public void TheModeSelectLeadsToLevelOneThenToTheLevelSelectAndToRush()
        {
            string save = HostRun.NewSave();
            // Escape in the options returns to the mode select without quitting, as the absent
            // Application.Quit shows; the toggle turns sound off.
            string run = HostRun.Run(Menu + "send ModeSelect ShowOption\nwait 1\nclick SFXToggle\nkey escape\nwait 1\nshow\nsend ModeSelect RushButton\nwait 3\nshow\n", save);
            string[] s = HostRun.Shows(run);
            Assert.DoesNotContain("Application.Quit", run);
            Assert.Contains("popup ModeSelect", s[1]);
            Assert.Contains("RushCounter", s[2]);
            Assert.Contains("time left", s[2]);

            // Same save: the sound setting returns at startup, and the challenge button goes
            // straight into level 1 with its Goals popup.
            run = HostRun.Run(Menu + "send ModeSelect ChallengeButton\nwait 3\nshow\n", save);
            Assert.Contains("SetBusVolumeByName SFX 0", run);
            Assert.Contains("popup Goals", HostRun.Shows(run)[1]);
            Assert.Contains("HUD/textLevel: 1\n", HostRun.Shows(run)[1]);
            Assert.Contains("Summary/textScore: Get 1000 points", HostRun.Shows(run)[1]);

            // Now that level 1 has been entered, the same button opens the level select; escape
            // goes back to the mode select, and escape there quits.
            run = HostRun.Run(Menu + "send ModeSelect ChallengeButton\nwait 2\nshow\nkey escape\nwait 2\nshow\nkey escape\nwait 2\n", save);
            s = HostRun.Shows(run);
            Assert.Contains("popup LevelSelect", s[1]);
            Assert.Contains("level 2 locked, stars 0", s[1]);
            Assert.Contains("popup ModeSelect", s[2]);
            Assert.Contains("Application.Quit", run);
        }

        [Theory]
        [InlineData("swap 7 2 7 3")]
        [InlineData("tap 7 2\ntap 7 3")]
        public void ASwapThatMatchesScoresAndRefills(string swap)
        {
            // Map 13 starts with 20 moves; one three-gem match scores 30 and uses one move.
            string show = Level(12, swap + "\nwait 3\nshow\n")[1];
            Assert.Contains("score 30, moves left 19, playing", show);
            // Keeps only board rows (a digit, then two spaces). An empty cell prints as two blanks
            // between three-space gaps, so five spaces in a row mean a cell still unfilled after
            // three seconds.
            Assert.DoesNotContain("     ", string.Join("", show.Split('\n').Where(l => Regex.IsMatch(l, "^[0-9]  "))));
        }

        [Fact]
        public void AnInvalidSwapSwingsBack()
        {
            // Made while the hint swings (after ten idle seconds): easing it back starts no turn.
            string[] s = Level(12, "wait 11\nswap 0 9 1 9\nshow\nwait 1\nshow\n");
            // Printed at once, the two gems are still swapped; a second later they are back, and
            // neither score nor moves changed.
            Assert.Equal(("O.", "B."), (HostRun.Tile(s[1], 0, 9), HostRun.Tile(s[1], 1, 9)));
            Assert.Equal(("B.", "O."), (HostRun.Tile(s[2], 0, 9), HostRun.Tile(s[2], 1, 9)));
            Assert.Contains("score 0, moves left 20, playing", s[2]);
        }

        [Fact]
        public void AWildcardMatchesBetweenTwoOfAColourAndADragFromAStoneSwapsNothing()
        {
            // Test map 183: a wildcard at (1,9) above a red on each side of (1,8); a stone at (0,0).
            string show = HostRun.LastShow(HostRun.Run(Play + "tap 1 9\ntap 1 8\nwait 3\nswap 0 0 0 8\nwait 3\nshow\n", null, "--start GAMEPLAY --level 182"));
            // 19 of 20 moves: the wildcard match costs one, and the drag from the stone costs
            // none.
            Assert.Contains("moves left 19, playing", show);
        }

        [Fact]
        public void AWonLevelConvertsWhatIsLeftAndSavesStarsScoreAndTheNextLevel()
        {
            string save = HostRun.NewSave();
            // Escape on the Complete popup leads to the level select.
            string run = HostRun.Run(Play + Win + "show\nkey escape\nwait 3\nshow\n", save, "--start GAMEPLAY --level 10");
            string[] s = HostRun.Shows(run);
            Assert.Contains("PostEndingPhase", run);
            // 4530 is the match's 30 plus 4500 from converting what was left; the level also
            // rewards 30 coins.
            Assert.Contains("popup Complete, stars 3\ncoins 30\nscore 4530, moves left 9", s[1]);
            Assert.Contains("Complete/textBestScore: 4530", s[1]);
            string saved = File.ReadAllText(save);
            // Save keys use the one-based number, so winning index 10 writes challenge_11 keys and
            // unlocks challenge_12.
            foreach (string key in new[] { "\"challenge_11_score\": 4530", "\"challenge_11_star\": 3", "\"challenge_11_completed\": 1", "\"challenge_12_unlocked\": 1" })
            {
                Assert.Contains(key, saved);
            }
            Assert.Contains("popup LevelSelect", s[2]);
            Assert.Contains("level 11, stars 3\nlevel 12, stars 0\nlevel 13 locked", s[2]);
        }

        [Theory]
        [InlineData(0, "send Continue Deny")]
        [InlineData(0, "key escape")]
        [InlineData(500, "swap 2 0 2 1\nwait 2")]
        public void ALostLevelOffersAContinueForCoins(int coins, string then)
        {
            string save = HostRun.NewSave();
            // Seeds the coin balance through the save before the run.
            File.WriteAllText(save, "{\"soomla.balance.currency_coin\": " + coins + "}");
            // Map 14 has one move, and swap 5 9 5 8 spends it on a match that does not win, which
            // brings up the Continue popup. Accept is tried first, then the case's follow-up:
            // decline, escape, or the winning swap.
            string[] s = Level(13, "swap 5 9 5 8\nwait 3\nshow\nsend Continue Accept\nwait 1\nshow\n" + then + "\nwait 4\nshow\nkey escape\nwait 3\nshow\n", save);
            Assert.Contains("popup Continue", s[1]);
            Assert.Contains("Continue/messageText: Do you want to continue?", s[1]);
            Assert.Contains("Continue/priceText: Use 200 coins", s[1]);
            // With no coins, Accept leaves the popup open; declining or escaping then fails the
            // level.
            if (coins == 0)
            {
                Assert.Contains("popup Continue", s[2]);
                Assert.Contains("popup Failed\ncoins 0\nscore 30, moves left 0, paused, ended", s[3]);
                Assert.Contains("Summary/textLimit: You have 0 moves.", s[3]);
                Assert.Contains("Failed/textLevel: 14", s[3]);
            }
            else
            {
                // 500 - 200 leaves 300 coins, and the continue gives five more moves; the winning
                // swap then adds its 30-coin reward, giving 330.
                Assert.Contains("coins 300\nscore 30, moves left 5, playing", s[2]);
                Assert.Contains("popup Complete, stars 3\ncoins 330\nscore 2060, moves left 4", s[3]);
            }
            // Escape from either result popup returns to the level select.
            Assert.Contains("popup LevelSelect", s[4]);
            if (then == "key escape")
            {
                // Timed out: the whole seconds left, none below 0.
                Assert.Contains("Summary/textLimit: You have 0 seconds.", Level(14, "wait 11\n" + then + "\nwait 4\nshow\n")[1]);
            }
        }

        [Fact]
        public void PauseByButtonAndBackKeyHoldsTheBoardUntilResumed()
        {
            // The swap made while paused is ignored; escape resumes and then pauses again; Replay
            // restarts the level at its Goals popup; Home from the pause menu goes to the level
            // select.
            string[] s = Level(10, "send GameplayUI Button_Pause\nwait 1\nswap 2 0 2 1\nwait 1\nshow\nkey escape\nwait 1\nshow\nkey escape\nwait 1\nshow\n"
                + "send Popups Replay\nwait 3\nshow\nkey escape\nwait 3\nkey escape\nwait 1\nsend Popups Home\nwait 3\nshow\n");
            // Index 10 shows as Level 11, and its ten moves are untouched by the swap made during
            // the pause.
            Assert.Contains("popup Pause\ncoins 0\nscore 0, moves left 10, playing, paused", s[1]);
            Assert.Contains("Pause/textLevel: Level 11", s[1]);
            Assert.Contains("coins 0\nscore 0, moves left 10, playing\n", s[2]);
            Assert.DoesNotContain("popup", s[2]);
            Assert.Contains("popup Pause", s[3]);
            Assert.Contains("popup Goals", s[4]);
            Assert.Contains("popup LevelSelect", s[5]);
        }

        [Fact]
        public void ProgressCoinsAndSettingsSurviveARestart()
        {
            string save = HostRun.NewSave();
            // quit ends the first run with sound off and a level entered; the second run wins
            // index 10 on the same save.
            HostRun.Run(Menu + "send ModeSelect ShowOption\nwait 1\nclick SFXToggle\nsend ModeSelect ChallengeButton\nwait 3\nquit\n", save);
            HostRun.Run(Play + Win, save, "--start GAMEPLAY --level 10");
            // Item 10 is still locked, so clicking it prints not clickable; item 12, unlocked by
            // the win, opens.
            string run = HostRun.Run(Menu + "send ModeSelect ChallengeButton\nwait 2\nshow\nclick LevelItem(Clone) 10\nclick LevelItem(Clone) 12\nwait 3\nshow\n", save);
            string[] s = HostRun.Shows(run);
            Assert.Contains("SetBusVolumeByName SFX 0", run);
            Assert.Contains("not clickable: LevelItem(Clone)", run);
            Assert.Contains("popup LevelSelect\ncoins 30\n", s[1]);
            Assert.Contains("level 10 locked, stars 0\nlevel 11, stars 3\nlevel 12, stars 0\n", s[1]);
            Assert.DoesNotContain("level 1,", s[1]);
            // Totals over 190 levels: one completed, and 3 of 190 × 3 = 570 stars.
            Assert.Contains("LevelSelect/levelCompletedText: 1/190", s[1]);
            Assert.Contains("LevelSelect/starCollectedText: 3/570", s[1]);
            Assert.Contains("popup Goals", s[2]);
            Assert.Contains("HUD/textLevel: 12\n", s[2]);
        }

        [Fact]
        public void TheHintShowsAfterTenIdleSecondsAReshuffleFollowsNoMoveAndABigTurnIsPraised()
        {
            // Map 16: no hint after 7 idle seconds, one after 10. The win's wait is cut to 2.2
            // seconds so the show catches the praise for the lightning turn.
            string[] s = Level(15, "wait 7\nshow\nwait 3\nshow\n" + Win.Replace("wait 6", "wait 2.2") + "show\n");
            Assert.DoesNotContain("hint:", s[1]);
            Assert.Contains("hint: swap 2,0 with 2,1", s[2]);
            Assert.Contains("/text: Great!", s[3]);
            // On map 12 the match leaves no move, so 1.9 seconds later the board is frozen for the
            // reshuffle.
            s = Level(11, "swap 2 0 2 1\nwait 1.9\nshow\nwait 12\nshow\n");
            Assert.Contains("score 30, moves left 9, playing, frozen", s[1]);
            // The reshuffle leads to a move, which the hint shows.
            Assert.Contains("score 30, moves left 9, playing\n", s[2]);
            Assert.Contains("hint: swap", s[2]);
        }

        // The rules the level rests on.

        [Theory]
        [InlineData(12, "tap 1 0\ntap 2 1", 20)]          // diagonal: no swap
        [InlineData(12, "tap 0 0\ntap 2 0\ntap 2 1", 19)] // not neighbours: the second tap selects, the third swaps
        [InlineData(11, "swap 3 0 4 0", 10)]              // into a hole: no swap
        [InlineData(12, "swap 7 7 7 6", 19)]              // magic gem with a coloured gem: no line needed
        [InlineData(8, "swap 0 9 1 9", 24)]               // two specials: no line needed
        public void TheSwapRulesDecideWhatASwapDoes(int level, string swap, int movesLeft)
        {
            // The comma makes the count match whole, so an expected 2 could not pass on a shown
            // 20.
            Assert.Contains("moves left " + movesLeft + ",", Level(level, swap + "\nwait 1\nshow\n")[1]);
        }

        [Theory]
        [InlineData("2 0 2 1", 30, 2, 0, "")]   // row of 3
        [InlineData("7 2 7 3", 30, 7, 2, "")]   // column of 3
        [InlineData("0 5 0 6", 180, 0, 5, "Y*")] // L: bomb
        [InlineData("6 5 6 6", 180, 6, 5, "Y*")] // T: bomb
        [InlineData("4 2 3 2", 190, 4, 2, "Y-")] // 4: lightning along the swap
        [InlineData("2 8 2 9", 260, 2, 8, "MY")] // 5: magic gem
        public void MatchesAreFoundByShape(string swap, int score, int x, int y, string made)
        {
            // After 0.3 seconds a special stands on the swap's first cell; a plain run of three
            // leaves an ordinary Y gem there. Scores are 30 for three, 180 for an L or T, 190 for
            // four, 260 for five.
            string show = Level(12, "swap " + swap + "\nwait 0.3\nshow\n")[1];
            Assert.Contains("score " + score + ", moves left 19", show);
            Assert.Equal(made == "" ? "Y." : made, HostRun.Tile(show, x, y));
        }

        [Theory]
        [InlineData(13, "", 1)]     // 0 of 1 move left
        [InlineData(14, "wait 5.1\n", 2)] // about 2 of 10 seconds left
        [InlineData(10, "", 3)]     // 9 of 10 moves left
        public void StarsFollowTheShareOfTheLimitLeft(int level, string wait, int stars)
        {
            string save = HostRun.NewSave();
            // The star count is saved under the one-based number, so index 13 writes
            // challenge_14_star.
            Assert.Contains("popup Complete, stars " + stars, Level(level, wait + Win + "show\n", save)[1]);
            Assert.Contains("\"challenge_" + (level + 1) + "_star\": " + stars, File.ReadAllText(save));
        }

        [Theory]
        [InlineData(10, "HUD/textLevel: 12\n", "moves left 10")]
        [InlineData(189, "HUD/textLevel: 1\n", "RushCounter")] // the last level: the next is Rush's first
        public void TheNextLevelFollowsInThePackThenInTheLinkedPack(int level, string label, string mode)
        {
            string save = HostRun.NewSave();
            // NextLevel on the Complete popup starts the next level; after index 189 that is
            // Rush's first level, shown as 1 with the Rush counter.
            string show = Level(level, Win + "send Popups NextLevel\nwait 3\nshow\n", save)[1];
            Assert.Contains(label, show);
            Assert.Contains(mode, show);
            // Winning index 10 unlocks challenge_12; for index 189 the save gets no
            // challenge_191_unlocked key.
            Assert.Equal(level == 10, File.ReadAllText(save).Contains("challenge_" + (level + 2) + "_unlocked"));
        }
    }
}
