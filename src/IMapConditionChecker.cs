// Answers questions about the board: moves left, matches in a grid, swaps allowed.
public interface IMapConditionChecker
{
    bool CheckAvailableMove();
    bool CheckHitInGrid(Grid grid);
    bool CheckSwappable(Grid grid1, Grid grid2);
    bool CheckSwapExecutable(Grid grid1, Grid grid2);
}
