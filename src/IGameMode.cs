// The rules of one game mode (GameModeChallenge, GameModeRush) that GameplayController drives.
public interface IGameMode
{
    void InitProcessingComponents();
    float ShowPrepareMessage();
    bool IsCompleted();
    bool IsRanOutOfResource();
    void OnAcceptContinue(bool accept);
    void PreEndingPhase(bool isWinning);
    bool EndingPhase();
    bool PostEndingPhase();
    void FinishGame(bool isWinning);
    /// <summary>
    /// Unlike OnPostTileClear, OnPreTileClear returns a float to its caller.
    /// </summary>
    float OnPreTileClear(Tile tile);
    void OnPostTileClear(Tile tile);
    void OnTileCreated(Tile tile);
    /// <summary>
    /// The grid-mod hooks receive the old mod data alongside the grid, so implementers can compare
    /// before and after.
    /// </summary>
    void OnGridModChanged(Grid grid, GridData.GridModType modType, int oldModData);
    void OnGridPassiveModChanged(Grid grid, GridData.GridPassiveModType modType, int oldModData);
    /// <summary>
    /// The colour defaults to NONE, so callers may report just a match length.
    /// </summary>
    void OnMatch(int length, TileData.TileColor color = TileData.TileColor.NONE);
}
