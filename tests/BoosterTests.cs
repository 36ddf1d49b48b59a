using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The shop, the boosters, the staff and the coins. Level 61 plays map 61: gems in a pattern
    /// that never lines up by falling, so nothing but the tool clears; a hole at 0 0; 20 moves.
    /// </summary>
    public class BoosterTests
    {
        const string Level = "--start GAMEPLAY --level 60";
        const string Start = "wait 5\nsend Goals OnClick\nwait 4\n";

        static string Save(string json)
        {
            string save = HostRun.NewSave();
            File.WriteAllText(save, json);
            return save;
        }

        static string[] Shows(string output)
        {
            return HostRun.Shows(output).Skip(1).ToArray();
        }

        static string Poll(int times, string seconds)
        {
            return string.Concat(Enumerable.Repeat("wait " + seconds + "\nshow\n", times));
        }

        /// <summary>The cells (x * 10 + y) whose grid holds no tile, the hole aside.</summary>
        static HashSet<int> Empty(string show)
        {
            return Cells(i => HostRun.Tile(show, i / 10, i % 10) == "  ");
        }

        static HashSet<int> Cells(Func<int, bool> where)
        {
            return new HashSet<int>(Enumerable.Range(1, 79).Where(where));
        }

        static int Meter(string show)
        {
            return int.Parse(Regex.Match(show, @"staff meter (\d+)%").Groups[1].Value);
        }

        [Fact]
        public void TheShopSellsABoosterOnlyForEnoughCoinsAndKeepsIt()
        {
            // With no hammer left, its button opens the shop: each booster with its price and count.
            string save = Save("{\"soomla.balance.currency_coin\": 120}");
            string[] s = Shows(HostRun.Run(Start + "click Hammer\nwait 2\nshow\nclick Dynamite/Buy\nwait 1\nshow\nclick Hammer/Buy\nwait 2\nshow\n", save, Level));
            Assert.Contains("popup Shop", s[0]);
            Assert.Contains("Coins/counter: 120", s[0]);
            Assert.Contains("Dynamite/priceTag: 150", s[0]);
            Assert.Contains("Hammer/itemCount: Have: 0", s[0]);
            // 120 coins do not buy the dynamite for 150.
            Assert.Contains("Coins/counter: 120", s[1]);
            Assert.Contains("Dynamite/itemCount: Have: 0", s[1]);
            // The hammer for 100: the shop closes, the button counts one, and both are saved.
            Assert.DoesNotContain("popup", s[2]);
            Assert.Contains("coins 20", s[2]);
            Assert.Contains("Hammer/counterDisplay: 01", s[2]);
            string saved = File.ReadAllText(save);
            Assert.Contains("\"HAMMER\": 1", saved);
            Assert.Contains("\"soomla.balance.currency_coin\": 20", saved);

            // From the level select's shop button; the coin box follows the purchase; to the
            // get-coin popup and back by its shop button; close.
            s = Shows(HostRun.Run("wait 5\nsend ModeSelect ChallengeButton\nwait 3\nclick LevelSelect/ShopButton\nwait 2\nclick Spiral/Buy\nwait 1\nshow\n"
                + "click Shop/FreeCoins\nwait 2\nclick GetCoin/ShopButton\nwait 2\nshow\nclick Shop/Close\nwait 2\nshow\n", Save("{\"FirstPlay\": 0, \"soomla.balance.currency_coin\": 300}")));
            Assert.Contains("popup Shop", s[0]);
            Assert.Contains("Coins/counter: 50", s[0]);
            Assert.Contains("Spiral/itemCount: Have: 1", s[0]);
            Assert.Contains("popup Shop", s[1]);
            Assert.Contains("popup LevelSelect", s[2]);
        }

        [Fact]
        public void TheCoinBoxFollowsTheLevelReward()
        {
            // The box shows 0 in the shop; level 11 is won in one swap for 30 coins; the shop again.
            string[] s = Shows(HostRun.Run(Start + "click Hammer\nwait 2\nshow\nclick Shop/Close\nwait 2\nswap 2 0 2 1\nwait 6\nkey escape\nwait 3\nclick LevelSelect/ShopButton\nwait 2\nshow\n",
                null, "--start GAMEPLAY --level 10"));
            Assert.Contains("Coins/counter: 0", s[0]);
            Assert.Contains("Coins/counter: 30", s[1]);
        }

        [Theory]
        [InlineData("Hammer", "HAMMER")]
        [InlineData("Dynamite", "DYNAMITE")]
        [InlineData("Rocket", "ROCKET")]
        [InlineData("Spiral", "SPIRAL")]
        public void EachBoosterClearsItsCellsWithoutAMove(string booster, string key)
        {
            string save = Save("{\"" + key + "\": 1}");
            string[] s = Shows(HostRun.Run(Start + "show\nclick " + booster + "\ntap 3 3\n" + Poll(50, "0.05") + "wait 3\nshow\nclick " + booster + "\nwait 2\nshow\n", save, Level));
            string colour = HostRun.Tile(s[0], 3, 3);
            HashSet<int> cleared = Cells(i => booster == "Hammer" ? i == 33
                : booster == "Dynamite" ? Math.Abs(i / 10 - 3) <= 1 && Math.Abs(i % 10 - 3) <= 1
                : booster == "Rocket" ? i / 10 == 3 || i % 10 == 3
                : HostRun.Tile(s[0], i / 10, i % 10) == colour);
            Assert.Contains(s, show => Empty(show).SetEquals(cleared));
            Assert.Contains("moves left 20", s[^2]);
            Assert.Contains(booster + "/counterDisplay: 00", s[^2]);
            Assert.Contains("\"" + key + "\": 0", File.ReadAllText(save));
            // None left: the button opens the shop.
            Assert.Contains("popup Shop", s[^1]);
        }

        [Fact]
        public void TheStaffFillsFromKillsAndFiresWithoutAMove()
        {
            // The spiral's 13 kills fill the meter past its cost (half); a tap on the hole fails.
            string[] s = Shows(HostRun.Run(Start + "click Spiral\ntap 3 3\nwait 5\nshow\nclick Staff\ntap 0 0\nwait 1\nshow\n"
                + "tap 3 3\n" + Poll(20, "0.1") + "wait 3\nclick Rocket\ntap 5 5\n" + Poll(40, "0.25"), Save("{\"SPIRAL\": 1, \"ROCKET\": 1}"), Level));
            int meter = Meter(s[0]);
            Assert.InRange(meter, 50, 95);
            Assert.Contains("staff meter " + meter + "%", s[1]);
            Assert.Contains("selected Staff", s[1]);
            Assert.Contains("moves left 20", s[1]);
            // The bomb bird on the chosen cell spends half the meter and blasts the cells around it.
            string[] bird = s.Skip(2).Take(20).ToArray();
            Assert.Contains(bird, show => Meter(show) == meter - 50);
            Assert.Contains(bird, show => Empty(show).SetEquals(Cells(i => Math.Abs(i / 10 - 3) <= 1 && Math.Abs(i % 10 - 3) <= 1)));
            // The rocket's kills fill it: it fires by itself, an earthquake that clears ten gems.
            Assert.Contains(s.Skip(22), show => Meter(show) == 0 && Empty(show).Count == 10);
            Assert.Contains("moves left 20", s[^1]);
        }
    }
}
