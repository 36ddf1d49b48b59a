/*
 * Starts the host in gameplay at a given level of pack 0, clicks Goals and shows. Each test
 * appends its own commands and checks the show outputs for tutorial popups, dimming, raised or
 * highlighted cells, tutorial text, and score, moves or time.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class TutorialTests
    {
        /// <summary>
        /// Ends in a show, so every test's outputs begin at index 1 with the board as the level
        /// opens.
        /// </summary>
        const string Start = "wait 5\nsend Goals OnClick\nwait 4\nshow\n";

        static string[] Shows(string commands, int level)
        {
            // Splitting on the show echo leaves s[0] as the output before the first show and s[i]
            // as the output of the i-th show.
            return Regex.Split(HostRun.Run(Start + commands, null, "--start GAMEPLAY --pack 0 --level " + level), "> show");
        }

        [Fact]
        public void TheSwapTutorialHoldsTheGameUntilItsStepsAreDone()
        {
            // Level 71: a swap on two dimmed cells that would match, the swap asked for, then the chained tap step.
            string[] s = Shows("swap 2 0 3 0\nwait 1\nshow\nswap 3 3 4 3\nwait 1\nshow\ntap 0 0\nwait 2\nshow\n", 70);
            Assert.Contains("popup Tutorial", s[1]);
            Assert.Contains("score 0, moves left 20\n", s[1]);
            Assert.Contains("hint: swap 3,3 with 4,3", s[1]);
            Assert.Contains("dimmed; raised cells: 3,3 4,3;", s[1]);
            Assert.Contains("Tutorial/tutorialText: Swap two gems", s[1]);
            Assert.Contains("score 0, moves left 20\n", s[2]);
            // Only the hinted swap scores 30 and uses a move.
            Assert.Contains("score 30, moves left 19\n", s[3]);
            Assert.Contains("dimmed; raised cells: ;", s[3]);
            Assert.Contains("Tutorial/tutorialText: Clear the gems", s[3]);
            Assert.Contains(", playing", s[4]);
            Assert.DoesNotContain("popup Tutorial", s[4]);
            Assert.DoesNotContain("dimmed", s[4]);
        }

        [Fact]
        public void TheStaffTutorialFillsHighlightsAndSelectsTheStaff()
        {
            string[] s = Shows("tap 3 3\nwait 1\nshow\ntap 3 5\nwait 3\nshow\n", 4);
            Assert.Contains("score 0, time left 60.0\n", s[1]);
            Assert.Contains("dimmed; raised cells: ; highlighted: Staff/Sprite", s[1]);
            Assert.Contains("Tutorial/tutorialText: Your staff is full", s[1]);
            // s[2], after tapping 3,3, shows play resumed with the staff selected; the tap on 3,5
            // then deselects it and moves the score off 0.
            Assert.Contains(", playing", s[2]);
            Assert.Contains("selected Staff", s[2]);
            Assert.DoesNotContain("selected Staff", s[3]);
            Assert.DoesNotContain("score 0,", s[3]);
        }

        [Fact]
        public void ALevelWithoutTutorialStartsAtOnce()
        {
            string[] s = Shows("", 0);
            Assert.Contains(", playing", s[1]);
            Assert.DoesNotContain("popup Tutorial", s[1]);
        }
    }
}
