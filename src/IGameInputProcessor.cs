using System.Collections.Generic;

// Runs the board's reaction to a swap or a cascade; true when something was executed.
public interface IGameInputProcessor
{
    bool ProcessInput(List<Grid> grids, GameEnum.ProcessType processType = GameEnum.ProcessType.NONE);
}
