// Tracks one level objective; ProcessChecker returns true when it changed the board.
public interface IObjectiveChecker
{
    bool IsCompleted();
    bool ProcessChecker(bool fakeSwap = false);
}
