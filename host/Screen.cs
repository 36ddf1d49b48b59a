// The host's `show`: prints what a player would see on the screen.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Builds a plain-text snapshot of the running game from singletons and scene components. Show
    /// is the only public entry, and it calls the helpers below. Each helper appends to the same
    /// StringBuilder, so the output order is fixed: header, popup, coins, board and focus, levels,
    /// editor, texts, toggles. A section whose source is null or empty is skipped rather than
    /// printed blank.
    /// </summary>
    public static class Screen
    {
        /// <summary>
        /// Letters indexed by the numeric TileColor value; Code clamps the index to 0..8, so value
        /// 0 gives '-', 1 gives 'R', and any value of 8 or more gives '?'.
        /// </summary>
        const string Colours = "-RGBOYPW?";

        public static string Show()
        {
            StringBuilder s = new StringBuilder();
            // Time.time is seconds since startup, printed to one decimal, e.g. 12.345 becomes
            // "12.3".
            s.AppendLine("scene " + Engine.CurrentScene + ", time " + Time.time.ToString("0.0") + " s");
            GamePopupManager popups = GamePopupManager.Instance;
            // The popup stack's last element is the topmost popup, and only that one is reported.
            if (popups != null && popups.popupStack.Count > 0)
            {
                // The cast requires every stacked entry to be a MonoBehaviour; its GameObject name
                // is what gets printed.
                MonoBehaviour top = (MonoBehaviour)popups.popupStack[popups.popupStack.Count - 1];
                s.AppendLine("popup " + top.name + (top is PopupControllerComplete ? ", stars " + Active(((PopupControllerComplete)top).stars) : ""));
            }
            if (Game.currencyManager != null)
            {
                s.AppendLine("coins " + Game.currencyManager.CheckBalance(CurrencyManager.Currency.COIN));
            }
            GameplayController play = GameplayController.instance;
            // The whole gameplay block, including hint and focus, needs a gameplay controller and
            // loaded map data with at least one GameSetting.
            if (play != null && GameManager.Instance != null && GameManager.Instance.loadedMapData != null && GameManager.Instance.loadedMapData.GameSetting.Count > 0)
            {
                GameManager g = GameManager.Instance;
                // The limit mode picks remaining time or remaining moves, and each flag is
                // appended only when true, so a running, unpaused game reads "..., playing".
                s.AppendLine("score " + g.Point + ", " + (g.LimitType == MapData.LimitMode.Time
                    ? "time left " + g.TimeRemain.ToString("0.0") : "moves left " + g.MoveRemain)
                    + (play.isGameStarted ? ", playing" : "") + (play.isGamePaused ? ", paused" : "")
                    + (play.isGameEnded ? ", ended" : "") + (play.isGameFreezed ? ", frozen" : ""));
                // The staff is the first booster that is an Ability. Its filler is scaled to a
                // rounded percent: 0.375 gives 37.5, which Math.Round's default to-even rounding
                // makes 38.
                UsableItem staff = play.boosterController.itemList.Find(i => i is Ability);
                if (staff != null)
                {
                    s.AppendLine("staff meter " + System.Math.Round(staff.filler * 100) + "%");
                }
                Board(s, play.mapController);
                Focus(s, play);
            }
            // Level items from every root are sorted by ID and printed 1-based, so ID 0 prints
            // "level 1". A disabled touch collider marks the level locked.
            List<LevelSelectItem> levels = new List<LevelSelectItem>();
            foreach (GameObject root in Engine.Roots())
            {
                levels.AddRange(root.GetComponentsInChildren<LevelSelectItem>());
            }
            levels.Sort((a, b) => a.ID - b.ID);
            foreach (LevelSelectItem l in levels)
            {
                s.AppendLine("level " + (l.ID + 1) + (l.touchCollider.enabled ? "" : " locked") + ", stars " + Active(l.starSprites));
            }
            // FindObjectOfType returns a single active instance, so at most one editor is
            // reported.
            MapEditorController editor = Object.FindObjectOfType<MapEditorController>();
            if (editor != null)
            {
                Editor(s, editor.mapEditorUI);
            }
            s.AppendLine("texts:");
            // Each root is walked once per component type, so texts are grouped by root and then
            // by type, not by position on screen.
            foreach (GameObject root in Engine.Roots())
            {
                foreach (TMPro.TextMeshPro t in root.GetComponentsInChildren<TMPro.TextMeshPro>())
                {
                    Text(s, t.transform, t.text);
                }
                foreach (tk2dTextMesh t in root.GetComponentsInChildren<tk2dTextMesh>())
                {
                    Text(s, t.transform, t.text);
                }
                foreach (tk2dUITextInput t in root.GetComponentsInChildren<tk2dUITextInput>())
                {
                    // The brackets make the text non-empty, so an empty input field still appears
                    // as "[]" instead of being dropped by Text.
                    Text(s, t.transform, "[" + t.Text + "]");
                }
                foreach (tk2dUIToggleButtonGroup g in root.GetComponentsInChildren<tk2dUIToggleButtonGroup>())
                {
                    // A SelectedIndex outside toggleBtns, including -1, prints "none".
                    Text(s, g.transform, g.SelectedIndex >= 0 && g.SelectedIndex < g.toggleBtns.Length ? g.toggleBtns[g.SelectedIndex].name : "none");
                }
                // Objective marks for this root are listed between the toggle groups and the UI
                // texts.
                Objectives(s, root);
                foreach (UnityEngine.UI.Text t in root.GetComponentsInChildren<UnityEngine.UI.Text>())
                {
                    Text(s, t.transform, t.text);
                }
            }
            s.AppendLine("toggles:");
            foreach (GameObject root in Engine.Roots())
            {
                foreach (tk2dUIToggleButton t in root.GetComponentsInChildren<tk2dUIToggleButton>())
                {
                    Text(s, t.transform, t.IsOn ? "on" : "off");
                }
            }
            return s.ToString();
        }

        /// <summary>The objective's marks: goals met (checkmark or cross), counters done, the formation's pattern.</summary>
        static void Objectives(StringBuilder s, GameObject root)
        {
            // Prints the sprite names of the two status icons.
            foreach (ObjectiveSummary o in root.GetComponentsInChildren<ObjectiveSummary>())
            {
                Text(s, o.transform, "score " + o.statusScore.spriteName + ", objective " + o.statusObjective.spriteName);
            }
            // GetComponentsInChildren without includeInactive skips inactive objects, so a
            // successImage counts as "done" only while it is shown.
            foreach (Transform t in root.GetComponentsInChildren<Transform>())
            {
                if (t.name == "successImage")
                {
                    Text(s, t, "done");
                }
            }
            foreach (ObjectiveHUDGemFormation f in root.GetComponentsInChildren<ObjectiveHUDGemFormation>())
            {
                StringBuilder rows = new StringBuilder("pattern");
                // The 5x5 formation is stored column-major at index x*5+y, and rows are printed
                // top first, from y=4. For example, x=2, y=4 reads index 14.
                for (int y = 4; y >= 0; y--)
                {
                    rows.Append(' ');
                    for (int x = 0; x < 5; x++)
                    {
                        // 'R' marks a cell whose tile is a normal gem; every other tile type shows
                        // '.'.
                        rows.Append(f.formationMap.GridList[x * 5 + y].GetTile().tileData.tileType == TileData.TileType.NORMAL_GEM ? 'R' : '.');
                    }
                }
                Text(s, f.transform, rows.ToString());
            }
        }

        static int Active(Component[] list)
        {
            // Checks only each object's own activeSelf flag, not its parents, and returns how many
            // pass.
            return System.Array.FindAll(list, c => c.gameObject.activeSelf).Length;
        }

        static void Text(StringBuilder s, Transform t, string text)
        {
            // Null or empty texts are skipped. Newlines become " | " so each entry stays on one
            // line, prefixed by its parent's name when it has one.
            if (!string.IsNullOrEmpty(text))
            {
                s.AppendLine("  " + (t.parent != null ? t.parent.name + "/" : "") + t.name + ": " + text.Replace("\n", " | "));
            }
        }

        /// <summary>
        /// One row per board row, top first; each cell: grid mod (* frost, # lock), the tile (colour
        /// letter and kind), passive mod (b backplane with its layers); "  .  " is a hole.
        /// </summary>
        static void Board(StringBuilder s, MapController map)
        {
            s.AppendLine("board (x 0..7 left to right, y 9..0 top to bottom; kinds: . gem | - lightning * bomb t time i ice bomb, M magic, S stone, U mud, X monster, T treasure, $ coin):");
            // The board is 8 columns by 10 rows, printed top row first.
            for (int y = 9; y >= 0; y--)
            {
                s.Append(y).Append(' ');
                for (int x = 0; x < 8; x++)
                {
                    Grid grid = map.GetGridAtXY(x, y);
                    if (grid.gridData.gridType == GridData.GridType.NULL_GRID)
                    {
                        // A hole prints five characters, the same width as a filled cell: one mod
                        // char, two tile chars and two passive chars. This alignment holds only
                        // while health and backplane data are single digits.
                        s.Append("  .  ");
                        continue;
                    }
                    GridData d = grid.gridData;
                    s.Append(d.gridModType == GridData.GridModType.FROSTED_GRID ? '*' : d.gridModType == GridData.GridModType.LOCKED_GRID ? '#' : ' ');
                    Tile tile = grid.GetTile();
                    s.Append(tile == null ? "  " : Code(tile.tileData));
                    s.Append(d.gridPassiveModType == GridData.GridPassiveModType.BACKPLANE_GRID ? "b" + d.gridPassiveModData : "  ");
                }
                s.AppendLine();
            }
            // Column labels from Cols line up under the five-character cells.
            s.AppendLine("  " + string.Concat(Cols()));
            // Border pieces are counted by sprite-name prefix. A name ending "_rev" counts only as
            // an inner corner, even if it starts with "corner".
            List<string> border = new List<string>(System.Array.ConvertAll(map.mapBorder.GetComponentsInChildren<tk2dSprite>(), b => b.spriteName));
            s.AppendLine("border: edges " + border.FindAll(n => n.StartsWith("border")).Count + ", fillers " + border.FindAll(n => n.StartsWith("filler")).Count
                + ", corners " + border.FindAll(n => n.StartsWith("corner") && !n.EndsWith("_rev")).Count + ", inner corners " + border.FindAll(n => n.EndsWith("_rev")).Count);
        }

        /// <summary>The editor's board, the item to place, the palette and the panels shown (o: a selected cell).</summary>
        static void Editor(StringBuilder s, MapEditorUI ui)
        {
            // The editor board is printed with the same layout as the gameplay board.
            Board(s, ui.mapEditorController.mapController);
            s.AppendLine("item " + ui.selectedItemImage.ID + " " + ui.selectedItemImage.render.spriteName);
            List<MapEditorItem> items = new List<MapEditorItem>(ui.usableItemList.scrollableArea.contentContainer.GetComponentsInChildren<MapEditorItem>());
            items.Sort((a, b) => a.ID.CompareTo(b.ID));
            s.AppendLine("palette: " + string.Join(", ", items.ConvertAll(i => i.ID + " " + i.render.spriteName)));
            // The collectors and formation grids are printed only while their panels are active in
            // the hierarchy.
            if (ui.panelTreasure.activeInHierarchy)
            {
                s.AppendLine("collectors: " + Cells(ui.collectableColMap, 8, 1));
            }
            if (ui.panelGemFormation.activeInHierarchy)
            {
                s.AppendLine("formation (y 4..0): " + Cells(ui.gemFormationMap, 5, 5));
            }
        }

        /// <summary>
        /// Grids are stored column-major at x*rows+y. Rows are printed top first and joined by " |
        /// ", with miscData 1 shown as 'o'. For example, the 5x5 formation reads x=1, y=3 from
        /// index 8.
        /// </summary>
        static string Cells(MapController map, int cols, int rows)
        {
            List<string> lines = new List<string>();
            for (int y = rows - 1; y >= 0; y--)
            {
                StringBuilder line = new StringBuilder();
                for (int x = 0; x < cols; x++)
                {
                    line.Append(map.GridList[x * rows + y].miscData == 1 ? 'o' : '.');
                }
                lines.Add(line.ToString());
            }
            return string.Join(" | ", lines);
        }

        /// <summary>The hint's two cells, the selected item, and while the screen is dimmed the cells and objects shown above it.</summary>
        static void Focus(StringBuilder s, GameplayController play)
        {
            MapController map = play.mapController;
            // Either help action being set is enough to print the hint; the cells come from
            // helpGrid1 and helpGrid2.
            if (map.helpAction1 != null || map.helpAction2 != null)
            {
                s.AppendLine("hint: swap " + map.helpGrid1.PositionX + "," + map.helpGrid1.PositionY + " with " + map.helpGrid2.PositionX + "," + map.helpGrid2.PositionY);
            }
            if (play.boosterController.selectedItem != null)
            {
                s.AppendLine("selected " + play.boosterController.selectedItem.name);
            }
            GameScreenController screen = play.gameScreenController;
            // The screen counts as dimmed while the black screen object is active.
            if (screen.blackScreen.gameObject.activeSelf)
            {
                // The TUTORIAL sorting value is compared directly against GameObject layers.
                int up = (int)OrderSortingInScene.TUTORIAL;
                // A cell counts as raised when either the grid object or its tile sits on that
                // layer.
                List<string> raised = map.GridList.FindAll(g => g.gameObject.layer == up || (g.GetTile() != null && g.GetTile().gameObject.layer == up))
                    .ConvertAll(g => g.PositionX + "," + g.PositionY);
                s.AppendLine("dimmed; raised cells: " + string.Join(" ", raised) + "; highlighted: "
                    + string.Join(" ", screen.highlightedObjects.FindAll(o => o.layer == up && o.GetComponent<Tile>() == null).ConvertAll(o => (o.transform.parent != null ? o.transform.parent.name + "/" : "") + o.name)));
            }
        }

        static IEnumerable<string> Cols()
        {
            for (int x = 0; x < 8; x++)
            {
                yield return "  " + x + "  ";
            }
        }

        static string Code(TileData t)
        {
            // The colour comes first for gems and the kind second. Magic, treasure and coin put
            // the kind first. Stone, mud and monster show health instead of colour. Unknown types
            // print two blanks.
            char c = Colours[System.Math.Clamp((int)t.tileColor, 0, Colours.Length - 1)];
            switch (t.tileType)
            {
                case TileData.TileType.NORMAL_GEM: return c + ".";
                case TileData.TileType.TIME_GEM: return c + "t";
                case TileData.TileType.LIGHTNING_GEM_VERTICAL: return c + "|";
                case TileData.TileType.LIGHTNING_GEM_HORIZONTAL: return c + "-";
                case TileData.TileType.LIGHTNING_GEM_DIAGONAL_TOPLEFT: return c + "\\";
                case TileData.TileType.LIGHTNING_GEM_DIAGONAL_TOPRIGHT: return c + "/";
                case TileData.TileType.BOMB_GEM: return c + "*";
                case TileData.TileType.ICE_BOMB_GEM: return c + "i";
                case TileData.TileType.MAGIC_GEM: return "M" + c;
                case TileData.TileType.STONE: return "S" + t.tileHealth;
                case TileData.TileType.MUD: return "U" + t.tileHealth;
                case TileData.TileType.MONSTER: return "X" + t.tileHealth;
                case TileData.TileType.TREASURE: return "T" + c;
                case TileData.TileType.COIN_GEM: return "$" + c;
                default: return "  ";
            }
        }
    }
}
