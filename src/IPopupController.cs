// A popup that GamePopupManager shows, hides and stacks; OnShow and OnHide return their durations.
public interface IPopupController
{
    bool NeedBlackScreen();
    float OnShow();
    float OnHide();
    bool OnBack();
    void OnMessage(string message, string data);
}
