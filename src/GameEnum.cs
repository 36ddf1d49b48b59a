namespace GameEnum
{
    // Touch phases as TouchInputHandler reports them to an IGameInputControl.
    public enum InputState
    {
        START,
        MOVE,
        END,
        CANCEL
    }

    // What ProcessInput is asked to process.
    public enum ProcessType
    {
        NONE,
        SWAP,
        CASCADE
    }
}
