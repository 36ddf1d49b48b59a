// Shows one objective's progress on the HUD or in the goal popup.
public interface IObjectiveHUD
{
    void InitDisplay(IObjectiveChecker objectiveChecker);
    void UpdateDisplay(bool inGoalPopup = false);
}
