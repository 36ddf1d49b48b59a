/*
 * These tests drive the game through the host by a text script. Each script line is a command such
 * as wait, send object method, swap, click, key or show. HostRun.Run takes the script, an optional
 * save path and start options, and returns the output text, with each command echoed after "> ".
 * Assertions search that text, often only the part after a given "show". A save from
 * HostRun.NewSave is passed to several runs, so a later run starts from what an earlier one
 * stored. The second class runs the program inside this process with the console captured, then
 * calls the achievement manager directly.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Store, ads, social, game services, rate, notifications, analytics, audio and the home scene, through the host.</summary>
    public class ServicesTests
    {
        // Level 81 (map 81) is won by one swap; level 82 (map 82) is lost after one move unless
        // continued, then won by a second swap; level 83 (map 83) is a Rush with five magic swaps.
        const string Level81 = "--start GAMEPLAY --pack 0 --level 80", Level82 = "--start GAMEPLAY --pack 0 --level 81";
        /// <summary>
        /// Starts at the loading scene; the home tests wait a few seconds before their first show,
        /// by which time "scene HomeScene" is shown.
        /// </summary>
        const string Home = "--scene LoadingScene";
        /// <summary>
        /// Win closes the goals popup and makes the winning swap on level 81, then waits for the
        /// end of the level. Again presses Replay on the end popup and wins once more, so each
        /// Again appended to a script adds exactly one win.
        /// </summary>
        const string Win = "send Goals OnClick\nwait 4\nswap 3 3 4 3\nwait 15\n", Again = "send Popups Replay\nwait 3\n" + Win;

        /// <summary>
        /// Counts non-overlapping literal matches of part in text.
        /// </summary>
        static int Count(string text, string part)
        {
            // Escape is needed because log tags such as "[GoogleMobileAd]" hold brackets and dots
            // that would otherwise act as regex syntax.
            return Regex.Matches(text, Regex.Escape(part)).Count;
        }

        /// <summary>
        /// Reads the first "coins N" figure in one show's text.
        /// </summary>
        static int Coins(string show)
        {
            // If the show has no coins line, the group is empty and int.Parse throws, which fails
            // the test.
            return int.Parse(Regex.Match(show, "coins (\\d+)").Groups[1].Value);
        }

        // Store
        [Fact]
        public void MarketBuysGoUnpaidAndTheGetCoinPopupListsVideoAndPacks()
        {
            // GetFreeCoin opens the GetCoin popup, and the first coin offer is clicked. RemoveAds
            // and RestoreTransaction go to the default billing, which cancels purchases. The first
            // show sees the popup, and escape closes it back to the mode select.
            string output = HostRun.Run("wait 5\nsend Popups OpenItemShop\nwait 1\nsend Shop GetFreeCoin\nwait 1\nsend CoinOffer(Clone) OnButtonClicked\n"
                + "send Popups RemoveAds\nsend Popups RestoreTransaction\nwait 1\nshow\nkey escape\nwait 1\nshow\n");
            // Starts at the first show's echo so these checks ignore the startup log; if no show
            // were echoed, IndexOf would give -1 and Substring would throw.
            string coins = output.Substring(output.IndexOf("> show"));
            Assert.Contains("popup GetCoin", coins);
            // With the purchase cancelled, the balance stays at zero.
            Assert.Contains("coins 0", coins);
            Assert.Contains("VideoOffer/textName: Watch a video", coins);
            // Each offer's name and price are consecutive lines, with the second indented by two
            // spaces, so this pairs a pack with its price.
            Assert.Contains("CoinOffer(Clone)/textName: 300 Coins\n  CoinOffer(Clone)/textDescription: 0.99", coins);
            Assert.Contains("CoinOffer(Clone)/textName: 8000 Coins\n  CoinOffer(Clone)/textDescription: 9.99", coins);
            Assert.Matches(@"Billing: purchase \S+\.coins_1 cancelled", output);
            Assert.Matches(@"Billing: purchase \S+\.no_ads cancelled", output);
            Assert.Contains("Billing: restore, nothing to restore", output);
            // The show taken after escape.
            string menu = HostRun.LastShow(output);
            Assert.Contains("popup ModeSelect", menu);
            Assert.Contains("RemoveAds/Label: Remove ads", menu);
        }

        // Ads
        [Fact]
        public void BannerShowsWhilePausedAndOneInterstitialFollowsWinsWithinTwoMinutes()
        {
            // Pauses and resumes in the middle of level 81, wins, then replays and wins again. The
            // waits add up to 46 seconds, so both wins fall inside two minutes.
            string output = HostRun.Run("wait 3\nsend Goals OnClick\nwait 4\nsend GameplayUI Button_Pause\nwait 1\nsend Popups Resume\nwait 1\nswap 3 3 4 3\nwait 15\n" + Again, null, Level81);
            // The banner line directly follows the echo, which ties it to the pause command
            // itself.
            Assert.Contains("> send GameplayUI Button_Pause\n[GoogleMobileAd] Banner Show", output);
            Assert.Contains("> send Popups Resume\n[GoogleMobileAd] Banner Hide", output);
            // Two wins, yet only one interstitial.
            Assert.Equal(1, Count(output, "[GoogleMobileAd] ShowInterstitialAd"));
        }

        [Fact]
        public void RewardedVideosGiveTheContinueAndTheCoins()
        {
            // Level 82 runs out of moves after one swap, which brings up Continue (shows[1]).
            // Watching the video resumes play (shows[2]), and the second swap wins (shows[3]). The
            // coin shop's video offer is then taken (shows[4]).
            string output = HostRun.Run("wait 3\nsend Goals OnClick\nwait 4\nswap 3 3 4 3\nwait 8\nshow\nsend Continue WatchVideo\nwait 3\nshow\nswap 2 0 3 0\nwait 15\nshow\n"
                + "send Popups OpenCoinShop\nwait 1\nsend VideoOffer OnButtonClicked\nwait 1\nshow\n", null, Level82);
            // Shows splits at each show echo, so index 0 is the output before the first show and
            // shows[1] is the first show.
            string[] shows = HostRun.Shows(output);
            Assert.Contains("popup Continue", shows[1]);
            Assert.Contains("moves left 0", shows[1]);
            Assert.DoesNotContain("popup", shows[2]);
            Assert.Matches("moves left [1-5], playing", shows[2]);
            Assert.Contains("[Supersonic] rewarded", output);
            // A rewarded video must not also set off an interstitial.
            Assert.DoesNotContain("ShowInterstitialAd", output);
            Assert.Contains("popup GetCoin", shows[4]);
            // The video offer adds 20 coins: the balance before the offer plus 20 equals the
            // balance after it.
            Assert.Equal(Coins(shows[3]) + 20, Coins(shows[4]));
        }

        // Social (Soomla Profile, Facebook), feedback, the home scene
        [Fact]
        public void HomeLogsInAndOutSharesLikesAndRates()
        {
            // shows[1] is the home screen on arrival, [2] after login and [3] after logout. [4] is
            // after ShowGetCoin, [5] after escape and [6] after ShowMoreApp.
            string output = HostRun.Run("wait 5\nshow\nsend Home LoginFacebook\nshow\nsend Popups ShareFB\nsend Home LogoutFacebook\nshow\nsend Popups ShareFB\nsend Home LogoutFacebook\n"
                + "send Home LoginFacebook\nsend Popups ShareTwitter\nsend Popups LikePage\nsend Popups ShareScreenshot\nwait 1\nsend Popups SendFeedback\nsend Home ShowRate\n"
                + "send Home ShowGetCoin\nwait 1\nshow\nkey escape\nwait 1\nshow\nsend Home ShowMoreApp\nwait 1\nshow\n", null, Home);
            string[] shows = HostRun.Shows(output);
            Assert.Contains("scene HomeScene", shows[1]);
            Assert.Contains("Login/Label: Log in with Facebook", shows[1]);
            Assert.Contains("Home/SFXToggle: on", shows[1]);
            Assert.Contains("Logout/Label: Log out", shows[2]);
            Assert.Contains("Login/Label: Log in with Facebook", shows[3]);
            // The script sends ShareFB twice, once logged in and once after logout, and both reach
            // UpdateStatus.
            Assert.Equal(2, Count(output, "SoomlaProfile.UpdateStatus FACEBOOK \"Try out this fun game"));
            Assert.Contains("SoomlaProfile.UpdateStatus TWITTER \"Enjoy this great game!\"", output);
            Assert.Contains("[GoogleAnalyticsV4] LogEvent Social/Click/facebook-share/1", output);
            Assert.Contains("SoomlaProfile.Like FACEBOOK", output);
            Assert.Contains("Unlocked achievement_like_page", output);
            Assert.Matches(@"\[UM_ShareUtility\] ShareMedia .*: Check out this cool game: Match3", output);
            Assert.Contains("Application.OpenURL mailto:", output);
            // The store page opens first, and the rate achievement is unlocked right after it.
            Assert.Contains("Application.OpenURL https://play.google.com/store/apps/details?id=com.example.match3\nUnlocked achievement_rate", output);
            Assert.Equal(5, Count(output, "[UM_NotificationController] ScheduleLocalNotification"));
            Assert.Contains("popup GetCoin", shows[4]);
            Assert.DoesNotContain("popup", shows[5]);
            // The login sent before the shares still holds when the GetCoin popup is closed.
            Assert.Contains("Logout/Label: Log out", shows[5]);
            Assert.Contains("popup MoreApp", shows[6]);
        }

        [Fact]
        public void InviteLogsInListsTheFriendsAndSendsToTheTickedOnes()
        {
            // The three friend rows as show prints them, each continuation line indented by two
            // spaces.
            const string friends = "ItemInvite(Clone)/txtName: Anna Stand-in\n  ItemInvite(Clone)/txtName: Ben Stand-in\n  ItemInvite(Clone)/txtName: Carla Stand-in";
            // Home scene, logged out: the invite logs in with the game's permissions first.
            string[] home = HostRun.Shows(HostRun.Run("wait 5\nsend Popups InviteFriend\nwait 1\nshow\n", null, Home));
            // home[0] is the output before the first show, so the login comes from the invite
            // request, ahead of the popup.
            Assert.Contains("[Facebook] Login public_profile,user_friends,publish_actions", home[0]);
            Assert.Contains(friends, home[1]);

            // The default start (game scene, the mode select open): the list is asked for once the invite popup shows.
            string output = HostRun.Run("wait 5\nsend SocialManager Login\nsend Popups InviteFriend\nwait 1\nshow\n"
                + "click Tick#0\nclick Tick#1\nsend Invite SendInvites\nsend Invite TglSelectAllClickHandler\nsend Invite SendInvites\n");
            // The show taken once the invite popup is open.
            string show = HostRun.Shows(output)[1];
            Assert.Contains("popup Invite", show);
            Assert.Contains(friends, show);
            Assert.DoesNotContain("Loading friends", show);
            // Ticks start off, so a send goes only to the ones clicked.
            Assert.Contains("ItemInvite(Clone)/Tick: off", show);
            // After ticking rows 0 and 1, the first send goes to those two ids alone.
            Assert.Contains("> send Invite SendInvites\n[Facebook] AppRequest \"Match3\" \"Come and play with me!\" to friend1,friend2\n", output);
            // Select-all then sends to all three, and the success event is logged.
            Assert.Contains("to friend1,friend2,friend3\n[GoogleAnalyticsV4] LogEvent Social/Click/invite-facebook-successful/1", output);
        }

        // Game services (Ultimate Mobile), analytics screens
        [Fact]
        public void AchievementsUnlockOnceAreSavedAndSentWithTheScores()
        {
            // One save is shared by both runs below.
            string save = HostRun.NewSave();
            // Opening the achievements connects the game services before the level is played.
            string first = HostRun.Run("wait 3\nsend Popups OpenAchievement\nwait 1\n" + Win + "send Popups OpenLeaderBoard\n", save, Level81);
            Assert.Contains("[UM_GameServiceManager] Connected\nPlayer Connected\n[UM_GameServiceManager] ShowAchievementsUI", first);
            Assert.Contains("[UM_GameServiceManager] UnlockAchievement achievement_challenge_level_20", first);
            // Winning level 81 passes the level-20 and level-50 thresholds but not the level-100
            // one.
            Assert.Contains("[UM_GameServiceManager] UnlockAchievement achievement_challenge_level_50", first);
            Assert.DoesNotContain("achievement_challenge_level_100", first);
            Assert.Contains("[UM_GameServiceManager] SubmitScore challenge_level 81", first);
            Assert.Contains("[UM_GameServiceManager] ShowLeaderBoardsUI", first);
            Assert.Contains("[GoogleAnalyticsV4] LogScreen Level - challenge_81", first);
            Assert.Contains("[MasterAudio] PlaySound sfx_pass", first);
            // Same save, so the unlocks stored by the first run are already there.
            string second = HostRun.Run("wait 3\n" + Win, save, Level81); // signed in at start, as last session ended
            Assert.DoesNotContain("Unlocked", second);
            // The score is submitted on every win, even with nothing left to unlock.
            Assert.Contains("[UM_GameServiceManager] SubmitScore challenge_level 81", second);
        }

        [Fact]
        public void RushCountsTheMagicGemsMadeAndSubmitsItsScore()
        {
            // Level index 82 is the Rush of the constants' comment. Five swaps are made, then the
            // long wait runs out the time. Deny refuses the continue, and the last wait lets
            // FinishRush appear.
            string output = HostRun.Run("wait 4\nsend Popups OpenLeaderBoard\nswap 0 7 1 7\nwait 2\nswap 2 7 3 7\nwait 2\nswap 4 7 5 7\nwait 2\nswap 0 2 1 2\nwait 2\nswap 2 2 3 2\n"
                + "wait 150\nsend Continue Deny\nwait 90\nshow\n", null, "--start GAMEPLAY --pack 0 --level 82");
            Assert.Contains("[GoogleAnalyticsV4] LogScreen Rush", output);
            Assert.Contains("[UM_GameServiceManager] UnlockAchievement achievement_match_5_magic", output);
            Assert.Contains("[UM_GameServiceManager] SubmitScore rush_high_score", output);
            Assert.Contains("popup FinishRush", HostRun.LastShow(output));
        }

        // Rate prompt: after the third win this session on a level past 21; not now asks again
        // next session, never ask is saved.
        [Fact]
        public void RatePromptComesAtTheThirdWinAndKeepsTheAnswer()
        {
            // The prompt title as the show prints it.
            string save = HostRun.NewSave(), prompt = "Rate/Title: Enjoying the game? Rate us!";
            // Wins 1 and 2 come before shows[1], win 3 before shows[2], and win 4, after NotNow,
            // before shows[4].
            string first = HostRun.Run("wait 3\n" + Win + Again + "show\n" + Again + "show\nsend Rate NotNow\nshow\n" + Again + "show\n", save, Level81);
            // Split at the echo, so index 0 is the startup output, as with Shows.
            string[] shows = first.Split("> show");
            Assert.DoesNotContain(prompt, shows[1]);
            Assert.Contains(prompt, shows[2]);
            // NotNow closes the prompt.
            Assert.DoesNotContain(prompt, shows[3]);
            // A fourth win in the same session does not ask again.
            Assert.DoesNotContain(prompt, shows[4]);
            // A new session on the same save asks again at its third win, and this time NeverAsk
            // is answered.
            string second = HostRun.Run("wait 3\n" + Win + Again + Again + "show\nsend Rate NeverAsk\n", save, Level81);
            Assert.Contains(prompt, HostRun.LastShow(second));
            // After NeverAsk is saved, the third win of the next session brings no prompt.
            string third = HostRun.Run("wait 3\n" + Win + Again + Again + "show\n", save, Level81);
            Assert.DoesNotContain(prompt, HostRun.LastShow(third));
        }

        // Audio (Master Audio)
        [Fact]
        public void MuteTogglesSetTheBusesAndApplyAtTheNextStart()
        {
            string save = HostRun.NewSave();
            // Each toggle click sets its bus to 0 on the spot, and the choices go to the save.
            string home = HostRun.Run("wait 5\nclick SFXToggle\nclick BGMToggle\nshow\n", save, Home);
            Assert.Contains("[MasterAudio] PlaySound bgm_menu", home);
            Assert.Contains("> click SFXToggle\n[MasterAudio] SetBusVolumeByName SFX 0\n> click BGMToggle\n[MasterAudio] SetBusVolumeByName BGM 0", home);
            // No start option, so this run uses the default start, with the mode select open in
            // the game scene.
            string game = HostRun.Run("wait 5\nsend ModeSelect ShowOption\nwait 1\nshow\nclick BGMToggle\nsend ModeSelect ChallengeButton\nwait 3\nsend Goals OnClick\nwait 3\n"
                + "send GameplayUI Button_Pause\nwait 1\nshow\n", save);
            string[] shows = game.Split("> show");
            // shows[0] is the startup output, where both saved mutes are applied before anything
            // is clicked.
            Assert.Contains("[MasterAudio] SetBusVolumeByName SFX 0\n[MasterAudio] SetBusVolumeByName BGM 0", shows[0]);
            Assert.Contains("Options/SFXToggle: off\n  Options/BGMToggle: off", shows[1]);
            // Toggling BGM back on sets its bus to 1.
            Assert.Contains("> click BGMToggle\n[MasterAudio] SetBusVolumeByName BGM 1", shows[1]);
            Assert.Contains("[MasterAudio] PlaySound bgm_game", shows[1]);
            // The pause popup reflects the current values: SFX still off, BGM back on.
            Assert.Contains("Pause/SFXToggle: off\n  Pause/BGMToggle: on", shows[2]);
        }
    }

    /// <summary>
    /// Tests in this collection do not run in parallel with other tests, because they share one
    /// engine in this process.
    /// </summary>
    [CollectionDefinition("InProcess", DisableParallelization = true)]
    public class InProcess
    {
    }

    /// <summary>Rules that need the game's objects in this process (one engine per process: these run alone).</summary>
    [Collection("InProcess")]
    public class ServicesRulesTests
    {
        /// <summary>
        /// A purchase is paid for no-ads, then a Rush is played through to its end, then the coin
        /// shop is opened. The scene's achievement manager is then tested directly.
        /// </summary>
        [Fact]
        public void NoAdsPaidForHidesTheBannerStopsInterstitialsAndAchievementPropertiesFollowTheirRules()
        {
            StringWriter log = new StringWriter();
            TextWriter console = System.Console.Out;
            // The program writes its log to the console, so the log is captured here and restored
            // in finally.
            System.Console.SetOut(log);
            // Billing.Pays is static, so it is set back in finally; otherwise later tests would
            // see paid purchases.
            Soomla.Store.Billing.Pays = true;
            try
            {
                // Only a fresh save is given, so the run uses the default start.
                Host.Program.Run(Host.Options.Parse(new[] { "--save", HostRun.NewSave() }), new StringReader(
                    "wait 5\nsend Popups RemoveAds\nshow\nsend ModeSelect RushButton\nwait 70\nsend Continue Deny\nwait 90\nshow\nsend Popups OpenCoinShop\nwait 1\n"));
            }
            finally
            {
                Soomla.Store.Billing.Pays = false;
                System.Console.SetOut(console);
            }
            // after is the output from the RemoveAds command onward.
            string output = log.ToString(), after = output.Substring(output.IndexOf("> send Popups RemoveAds"));
            Assert.Matches(@"Billing: purchase \S+\.no_ads paid", after);
            Assert.Contains("Unlocked achievement_buying", after);
            Assert.Contains("[GoogleMobileAd] Banner Hide", after);
            // The Remove ads button label is gone from the show taken before the Rush begins.
            Assert.DoesNotContain("Remove ads", after.Substring(0, after.IndexOf("> send ModeSelect")));
            Assert.DoesNotContain("Banner Show", after);
            // Checks the whole output, the Rush's end included.
            Assert.DoesNotContain("ShowInterstitialAd", output);
            Assert.Contains("popup FinishRush", HostRun.LastShow(output));
            // The get-coin list: the video offer first, the coin packs one step apart below it.
            Assert.Equal(new[] { 0f, -2f, -4f }, new[] { "VideoOffer", "CoinOffer(Clone)#0", "CoinOffer(Clone)#1" }.Select(n => Host.Commands.Find(n).transform.localPosition.y));

            // The scene's achievement manager: ">" keeps the highest value, "<" the lowest (the game
            // defines only ">" ones); a reset by tag clears only the properties with that tag.
            AchievementManager a = Game.achievementManager;
            // Defines a property "less" with starting value 10. The reset by null below brings it
            // back to this 10.
            a.defineProperty("less", 10, AchievementManager.ACTIVE_IF_LESS_THAN, 5, null);
            a.setValue(AchievementManager.PROPERTY_CHALLENGE_LEVEL_20, 21, false);
            // A lower value after 21 is ignored: a ">" property keeps 21.
            a.setValue(AchievementManager.PROPERTY_CHALLENGE_LEVEL_20, 2, false);
            a.setValue("less", 3, false);
            // The reverse for "<": 7 after 3 is ignored, so 3 is kept.
            a.setValue("less", 7, false);
            a.setValue(AchievementManager.PROPERTY_MATCH_MAGIC_5, 3, false);
            Assert.Equal((21, 3, 3), (a.getValue(AchievementManager.PROPERTY_CHALLENGE_LEVEL_20), a.getValue("less"), a.getValue(AchievementManager.PROPERTY_MATCH_MAGIC_5)));
            // Only the property with the Rush tag drops to 0, and the other two keep their values.
            a.resetProperties(new List<string> { AchievementManager.RUSH_LEVEL_TAG });
            Assert.Equal((21, 3, 0), (a.getValue(AchievementManager.PROPERTY_CHALLENGE_LEVEL_20), a.getValue("less"), a.getValue(AchievementManager.PROPERTY_MATCH_MAGIC_5)));
            // 21 meets the level-20 achievement, so the check stores its unlocked flag in the
            // prefs.
            a.checkAchievements(null);
            Assert.True(Utilities.PlayerPrefs.GetBool(AchievementManager.ACHIEVEMENT_CHALLENGE_LEVEL_20, false));
            // A null tag list resets every property to its starting value: 0 for the level
            // property, 10 for "less".
            a.resetProperties(null);
            Assert.Equal((0, 10), (a.getValue(AchievementManager.PROPERTY_CHALLENGE_LEVEL_20), a.getValue("less")));
        }
    }
}
