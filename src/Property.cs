/*
 * Holds a current integer beside the value it started from, which reset restores. setValue
 * overwrites the current value. isActive compares that value strictly with the threshold, using
 * the operator string fixed at construction.
 */
using System.Collections.Generic;

// An integer that AchievementManager tracks; it is active once it passes activationValue in the
// direction its activation (">" or "<") names.
public class Property
{
    private int mValue;
    private string mActivation;
    private int mActivationValue;
    private int mInitialValue;
    private List<string> mTags;

    public Property(string theName, int theInitialValue, string theActivation, int theActivationValue, List<string> theTags)
    {
        mInitialValue = theInitialValue;
        mValue = theInitialValue;
        mActivation = theActivation;
        mActivationValue = theActivationValue;
        mTags = theTags;
    }

    /// <summary>
    /// An activation string that matches neither constant always gives false. With "&gt;" and
    /// activationValue 5, a value of 5 is inactive and 6 is active.
    /// </summary>
    public bool isActive()
    {
        if (mActivation == AchievementManager.ACTIVE_IF_GREATER_THAN)
            return mValue > mActivationValue;
        if (mActivation == AchievementManager.ACTIVE_IF_LESS_THAN)
            return mValue < mActivationValue;
        return false;
    }

    public void reset()
    {
        mValue = mInitialValue;
    }

    public int getValue()
    {
        return mValue;
    }

    public void setValue(int theValue)
    {
        mValue = theValue;
    }

    public string getActivation()
    {
        return mActivation;
    }

    /// <summary>
    /// The list given to the constructor comes back itself, so changes made through it reach this
    /// property.
    /// </summary>
    public List<string> getTags()
    {
        return mTags;
    }
}
