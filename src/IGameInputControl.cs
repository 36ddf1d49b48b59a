using UnityEngine;

// Receives the touches that TouchInputHandler reads.
public interface IGameInputControl
{
    void UpdateInput(Vector2 pos, GameObject obj, GameEnum.InputState inState);
    void DisposeInput();
}
