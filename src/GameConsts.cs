/*
 * Holds the tuning numbers, flags and direction and tile-type lists that gameplay code reads
 * instead of literals. Most members are const and are baked in wherever they are used, while the
 * lists and SQRT2 are static readonly because they need run-time construction. Timing values are
 * in seconds where they meet Time.deltaTime, as in GameplayController, which counts
 * TIME_DELAY_BEFORE_SHOWING_HELP down and shows a hint after 10 s of an idle board.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GameConsts
{
    /// <summary>
    /// Board size in grids: 8 wide by 10 high, 80 grids in all.
    /// </summary>
    public const int MAP_WIDTH = 8;
    public const int MAP_HEIGHT = 10;
    public const int TREASURE_TYPES = 3;
    public const int MAX_MONSTER_HEALTH = 3;

    //Point
    public const int MULTIPLIER_POINT = 10;

    //Special Tile 1.5
    public const int MULTIPLIER_MAX_SPECIAL_TILE_CONVERT = 6;

    //Star
    public const int MULTIPLIER_STAR_LEVEL_STEP = 10;
    public const int MULTIPLIER_STAR_REQUIRE_LEVEL = 2000;
    public const int MULTIPLIER_STAR_REQUIRE_WORLD = 4000;
    public const int MULTIPLIER_GEM_FORMATION_BONUS = 250;

    //Gold
    public const int MULTIPLIER_GOLD_EACH_LEVEL = 1;
    public const int MULTIPLIER_GOLD_EACH_WORLD = 5;
    public const int MULTIPLIER_GOLD_BASE = 10;

    //Position Constant
    public const float TILE_LOCAL_Z = -2f;
    public const float BORDER_LOCAL_Z = -0.9f;
    public const float CORNER_LOCAL_Z = -1f;
    public const float EFFECT_LOCAL_Z = -10f;
    public const float TUTORIAL_LOCAL_Z = -16f;
    public const float HELP_LOCAL_Z = -5f;
    public const float SELECTOR_LOCAL_Z = -5f;

    //Grid Constant
    public const float GRID_SIZE = 1.28f;
    /// <summary>
    /// Mathf.Sqrt is a method call and not a constant expression, so this value can only be static
    /// readonly; it is computed once, when the class is first used.
    /// </summary>
    public static readonly float SQRT2 = Mathf.Sqrt(2f);

    //Tile Move Speed Constant
    public const float SPEED_SWAP_TILE = 0.15f;
    public const float SPEED_LIGHTNING_PROJECTILE_PER_GRID = 0.1f;
    public const float SPEED_PER_GRID = 0.2f;
    public const float SPEED_DROP_TILE_EACH_STEP = 0.1f;

    //Delay Constant
    public const float TIME_SWAP_DELAY = 0.1f;
    /// <summary>
    /// GameplayController passes this to SetExecutionDelay after a cascade clears tiles, so the
    /// flow actually waits 0.2 + 0.05 = 0.25 s before the next drop.
    /// </summary>
    public const float TIME_BREAK_ANIMATION = 0.2f;
    public const float TIME_BETWEEN_MAGIC_HITS = 0.2f;
    public const float TIME_TRANSFORM_SPECIAL_TILE = 0.3f;
    public const float TIME_FINISH_MOVING_ANIMATION = 0f;
    public const float TIME_DELAY_BEFORE_SPECIAL_SWAP_EFFECT = 0.03f;
    /// <summary>
    /// Passed to SetExecutionDelay after the board is reshuffled, which gives a 0.55 s pause before
    /// the cascade resumes.
    /// </summary>
    public const float TIME_DELAY_AFTER_REROLLMAP = 0.5f;
    public const float TIME_DELAY_BEFORE_SHOWING_HELP = 10f;
    public const float TIME_GAMEPLAY_SHOWUP = 0.75f;

    //Percent Constant
    public const float RATE_FORCE_SPAWN_TREASURE = 5f;
    public const float RATE_SPAWN_SPECIAL_TYPE = 0.5f;
    public const float RATE_STAR_REQUIRE = 0.15f;

    //Layer Constant
    public const int LAYER_HIGHLIGHTED = 12;
    public const int LAYER_NORMAL = 0;

    //Flags
    public static bool ENABLE_SWAP_WHILE_PROCESS = false;  

    public const bool ENABLE_SWAP_WITH_EMPTY_GRID = true;
    public const bool DISPLAY_POINT_BUBBLE = false;
    public const bool ENABLE_DIAGONAL_DROP = true;
    public const bool ENABLE_PATCH_SPAWNER = true;
    public const bool ENABLE_QUICK_SPECIAL = false;

    // Editor flags. Remember not to forget resetting these to false
    // before building final build.
    public static readonly bool MAP_EDITOR = false;
    public static readonly bool DEBUG_MODE = false;

    // Grid diretions for easier iteration
    public static readonly List<Grid.Direction> DIRECTIONS_MATCHABLE = new List<Grid.Direction>() {
        Grid.Direction.TOP, Grid.Direction.LEFT
    };
    public static readonly List<Grid.Direction> DIRECTIONS_SWAPPABLE = new List<Grid.Direction>() {
        Grid.Direction.TOP, Grid.Direction.BOTTOM, Grid.Direction.LEFT, Grid.Direction.RIGHT
    };
    public static readonly List<Grid.Direction> DIRECTIONS_TILE_CLEAR_AFFECTING = new List<Grid.Direction>() {
        Grid.Direction.TOP, Grid.Direction.BOTTOM, Grid.Direction.LEFT, Grid.Direction.RIGHT
    };
    public static readonly List<Grid.Direction> DIRECTIONS_ADJACENT = new List<Grid.Direction>() {
        Grid.Direction.TOP, Grid.Direction.BOTTOM, Grid.Direction.LEFT, Grid.Direction.RIGHT
    };
    public static readonly List<Grid.Direction> DIRECTIONS_DIAGONAL = new List<Grid.Direction>() {
        Grid.Direction.TOP_LEFT, Grid.Direction.BOTTOM_LEFT, Grid.Direction.TOP_RIGHT, Grid.Direction.BOTTOM_RIGHT
    };
    /// <summary>
    /// Order matters: MapEventController.BonusSpawn picks with Random.Range(0, 3), so bonus
    /// conversions only ever produce the first three entries, the bomb and the two diagonal
    /// lightning types.
    /// </summary>
    public static readonly List<TileData.TileType> TILE_GROUP_SPECIAL_EFFECT = new List<TileData.TileType>()
    {
            TileData.TileType.BOMB_GEM,
            TileData.TileType.LIGHTNING_GEM_DIAGONAL_TOPLEFT,
            TileData.TileType.LIGHTNING_GEM_DIAGONAL_TOPRIGHT,
            TileData.TileType.LIGHTNING_GEM_HORIZONTAL,
            TileData.TileType.LIGHTNING_GEM_VERTICAL,
            TileData.TileType.MAGIC_GEM
    };
    public static readonly List<TileData.TileType> TILE_GROUP_BAD_EFFECT = new List<TileData.TileType>()
        {
            TileData.TileType.MUD,
            TileData.TileType.ICE_BOMB_GEM,
            TileData.TileType.STONE
        };
    public static readonly List<TileData.TileType> TILE_GROUP_OBJECTIVE = new List<TileData.TileType>()
        {
            TileData.TileType.TREASURE
        };

}
