using System.Collections.Generic;

// Fills and drops the board's tiles; the float results are durations.
public interface ITileSpawner
{
    float SpawnInitialTiles();
    float SpawnTiles(Grid.Direction direction);
    float ShrinkTiles(Grid.Direction direction, bool diagonalDrop = false);
    void RandomSwapTiles(List<Grid> swappableGrids);
}
