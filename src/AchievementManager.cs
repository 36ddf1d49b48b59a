using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tracks integer properties and named achievements built from them. An achievement unlocks once
/// every property it lists is active, and the unlock is saved to PlayerPrefs under the achievement
/// name.
/// </summary>
public class AchievementManager : MonoBehaviour {
	
	//First level Achievement
	public const string ACHIEVEMENT_CHALLENGE_LEVEL_20 = "achievement_challenge_level_20";
	
	//Second level achievement
	public const string ACHIEVEMENT_CHALLENGE_LEVEL_50 = "achievement_challenge_level_50";
	
	//Third level achievement
	public const string ACHIEVEMENT_CHALLENGE_LEVEL_100 = "achievement_challenge_level_100";
	
	//Fourth level achievement
	public const string ACHIEVEMENT_CHALLENGE_LEVEL_150 = "achievement_challenge_level_150";
	
	//Fifth level achievement
	public const string ACHIEVEMENT_CHALLENGE_LEVEL_190 = "achievement_challenge_level_190";
	
	//First combo achievement
	public const string ACHIEVEMENT_MATCH_BOMB_10 = "achievement_match_10_bomb";

	//Second combo achievement
	public const string ACHIEVEMENT_MATCH_LIGHTNING_10 = "achievement_match_10_lightning";
	
	//Third combo achievement
	public const string ACHIEVEMENT_MATCH_MAGIC_5 = "achievement_match_5_magic";
	
	//Social for review fan page
	public const string ACHIEVEMENT_LIKE_FACEBOOK_PAGE = "achievement_like_page";

    //buy first time
    public const string ACHIEVEMENT_FIRST_TIME_BUYING = "achievement_buying";

    //Rate the game
	public const string ACHIEVEMENT_RATE_THE_GAME = "achievement_rate";
	

	//First level Props
	public const string PROPERTY_CHALLENGE_LEVEL_20 = "property_challenge_level_20";
	
	//Second level Props
	public const string PROPERTY_CHALLENGE_LEVEL_50 = "property_challenge_level_50";
	
	//Third level Props
	public const string PROPERTY_CHALLENGE_LEVEL_100 = "property_challenge_level_100";
	
	//Fourth level Props
	public const string PROPERTY_CHALLENGE_LEVEL_150 = "property_challenge_level_150";
	
	//Fifth level Props
	public const string PROPERTY_CHALLENGE_LEVEL_190 = "property_challenge_level_190";
	
	//First combo props
	public const string PROPERTY_MATCH_BOMB_10 = "property_match_10_bomb";
	
	//Second combo props
	public const string PROPERTY_MATCH_LIGHTNING_10 = "property_match_10_lightning";

	//Third combo props
	public const string PROPERTY_MATCH_MAGIC_5 = "property_match_5_magic";
	
	//Social review fan page
	public const string PROPERTY_LIKE = "property_like_page";

    //Property of buy
    public const string PROPERTY_BUY = "property_buying";

    //Property rate the game
	public const string PROPERTY_RATE = "property_rate";

	/**
	 * Property identifier.
	 */
	public static string ACTIVE_IF_GREATER_THAN = ">";
	public static string ACTIVE_IF_LESS_THAN = "<";

	/**
	 * Property tags. Tags are used for select different set of props that 
	 * should be reseted. Achievement locked by some tags can't be achieved 
	 * until required props become active.
	 * @see resetProperties(List)
	 */
	public	const string CHALLENGE_LEVEL_TAG = "challenge_one_level";
	public	const string RUSH_LEVEL_TAG = "rush_one_level";
	
	
	public Dictionary<string, Property> mProps;
	public Dictionary<string, Achievement> mAchievements;
	
	// Use this for initialization
	void Start () {
		// The dictionaries exist only after Start runs, so other scripts must not call the value
		// or check methods before then. Definitions come before loading because loading walks only
		// defined achievements.
		mProps = new Dictionary<string, Property>();
		mAchievements = new Dictionary<string, Achievement>();
		
		//Init achievements.
		InitAchievements();
		
		//Load achievements
		loadAchievementLocal();
		
		// Check all achievements. Should be called once per session unless
		// properties values does NOT change or after all properties are reseted.
		checkAchievements(null);
	}
	
	/**
	 * Define achievements and their props.
	 */
	private void InitAchievements () {
		//WORLD 1
		
		defineProperty(PROPERTY_CHALLENGE_LEVEL_20, 0, ACTIVE_IF_GREATER_THAN, 19, null);
		// Each threshold is one below the number in the constant's name: 19 for 20, 49 for 50, up
		// to 189 for 190.
		defineProperty(PROPERTY_CHALLENGE_LEVEL_50, 0, ACTIVE_IF_GREATER_THAN, 49, null);
		defineProperty(PROPERTY_CHALLENGE_LEVEL_100, 0, ACTIVE_IF_GREATER_THAN, 99, null);
		defineProperty(PROPERTY_CHALLENGE_LEVEL_150, 0, ACTIVE_IF_GREATER_THAN, 149, null);
		defineProperty(PROPERTY_CHALLENGE_LEVEL_190, 0, ACTIVE_IF_GREATER_THAN, 189, null);
		
		// Properties are defined before the achievements that list them, because defineAchievement
		// looks each name up in mProps.
		defineAchievement(ACHIEVEMENT_CHALLENGE_LEVEL_20, new List<string>() { PROPERTY_CHALLENGE_LEVEL_20 });
		defineAchievement(ACHIEVEMENT_CHALLENGE_LEVEL_50, new List<string>() { PROPERTY_CHALLENGE_LEVEL_50 });
		defineAchievement(ACHIEVEMENT_CHALLENGE_LEVEL_100, new List<string>() { PROPERTY_CHALLENGE_LEVEL_100 });
		defineAchievement(ACHIEVEMENT_CHALLENGE_LEVEL_150, new List<string>() { PROPERTY_CHALLENGE_LEVEL_150 });
		defineAchievement(ACHIEVEMENT_CHALLENGE_LEVEL_190, new List<string>() { PROPERTY_CHALLENGE_LEVEL_190 });
		
		
		//WORLD 2
		defineProperty(PROPERTY_MATCH_BOMB_10, 0, ACTIVE_IF_GREATER_THAN, 9, new List<string>() {RUSH_LEVEL_TAG});
		// Only these three match properties carry RUSH_LEVEL_TAG. resetProperties with that tag
		// clears them and keeps level progress.
		defineProperty(PROPERTY_MATCH_LIGHTNING_10, 0, ACTIVE_IF_GREATER_THAN, 9, new List<string>() {RUSH_LEVEL_TAG});
		defineProperty(PROPERTY_MATCH_MAGIC_5, 0, ACTIVE_IF_GREATER_THAN, 4, new List<string>() {RUSH_LEVEL_TAG});
		
		defineAchievement(ACHIEVEMENT_MATCH_BOMB_10, new List<string>() { PROPERTY_MATCH_BOMB_10 });
		defineAchievement(ACHIEVEMENT_MATCH_LIGHTNING_10, new List<string>() { PROPERTY_MATCH_LIGHTNING_10 });
		defineAchievement(ACHIEVEMENT_MATCH_MAGIC_5, new List<string>() { PROPERTY_MATCH_MAGIC_5 });
		
		//WORLD 3
		defineProperty(PROPERTY_LIKE, 0, ACTIVE_IF_GREATER_THAN, 0, null);
        // These start at 0 with a threshold of 0, so a single addValue(..., 1) lifts the value
        // above the threshold.
        defineProperty(PROPERTY_BUY, 0, ACTIVE_IF_GREATER_THAN, 0, null);
		defineProperty(PROPERTY_RATE, 0, ACTIVE_IF_GREATER_THAN, 0, null);
		
		defineAchievement(ACHIEVEMENT_LIKE_FACEBOOK_PAGE, new List<string>() { PROPERTY_LIKE });
        defineAchievement(ACHIEVEMENT_FIRST_TIME_BUYING, new List<string>() { PROPERTY_BUY });
        defineAchievement(ACHIEVEMENT_RATE_THE_GAME, new List<string>() { PROPERTY_RATE });
	}
	
	/**
	 * Define initial value of property.
	 * 
	 * @param theName
	 * @param theInitialValue
	 */
	
	
	public void defineProperty(string theName, int theInitialValue, string theaActivationMode,int theValue, List<string> theTags) {
		// Dictionary.Add throws ArgumentException on a repeated name, so each property, like each
		// achievement, can be defined only once.
		mProps.Add(theName, new Property(theName, theInitialValue, theaActivationMode,theValue ,theTags));
	}
	
	/**
	 * Define achievement.
	 * 
	 * @param theName
	 *            name od achievement
	 * @param theRelatedProps
	 *            list of named of related props
	 */
	public void defineAchievement(string theName, List<string> theRelatedProps) {
		checkPropertyExists(theRelatedProps);
		mAchievements.Add(theName, new Achievement(theName, theRelatedProps));
	}
	
	/**
	 * Get value of property.
	 * 
	 * @param theProp
	 * @return
	 */
	public int getValue(string theProp) {
		checkPropertyExists(theProp);
		return mProps[theProp].getValue();
	}
	
	/**
	 * Add value to property.
	 * 
	 * @param theProp
	 * @param theValue
	 */
	public void addValue(string theProp, int theValue) {
		// This goes through the clamped path, so a negative amount does not lower a greater-than
		// property. At 7, adding -3 gives 4, and 7 is kept.
		setValue(theProp, getValue(theProp) + theValue, false);
	}
	
	// addValue overload to increment different properties by a single value
	public void addValue(List<string> theProp, int theValue) {
		for(int i=0;i<theProp.Count;i++){
			setValue(theProp[i], getValue(theProp[i]) + theValue, false);
		}
	}
	
	/**
	 * Set value of prop. Value of prop can be changed only if it is bigger or
	 * smaller (dependents on test) then current value. For example, setValue(5) can change
	 * prop from 0 to 5 but not from 5 to 0.
	 * 
	 * @param theProp
	 * @param theValue
	 */
	public void setValue(string theProp, int theValue, bool theIgnoreActivationContraint) {
		
		doSetValue(theProp, theValue, theIgnoreActivationContraint);
	}
	
	
	/**
	 * Set the same value to all properties in list.
	 * 
	 * @param theProp
	 * @param theValue
	 */
	public void setValue(List<string> theProp, int theValue, bool theIgnoreActivationContraint)
	{
		for(int i=0;i<theProp.Count;i++)
		{
			doSetValue(theProp[i], theValue, theIgnoreActivationContraint);	
            
		}
	}
	
	/**
	 * Set value of prop.
	 * @param theIgnoreActivationContraint if FALSE then value of prop will NOT be
	 * changed if new value do not make prop active.
	 * @param theProp
	 * @param theValue
	 */
	private void doSetValue(string theProp, int theValue, bool theIgnoreActivationContraint = false) {
		checkPropertyExists(theProp);
		
		// Unless the constraint is ignored, a greater-than property keeps the larger of the old
		// and new values, and a less-than property keeps the smaller. Other activation strings are
		// not clamped.
		if(!theIgnoreActivationContraint)
		{
			if((mProps[theProp].getActivation() == ACTIVE_IF_GREATER_THAN))
				theValue = theValue > mProps[theProp].getValue() ? theValue : mProps[theProp].getValue();
			else
			if((mProps[theProp].getActivation() == ACTIVE_IF_LESS_THAN))    theValue = theValue < mProps[theProp].getValue() ? theValue : mProps[theProp].getValue();          
		}
		
		mProps[theProp].setValue(theValue);
        
    }
	
	/**
	 * Reset properties with certain tags to its initial value. If tags is null then all properties 
	 * are reseted. In general its better to reset property with tags.
	 * 
	 * @param theTags
	 *            tags specifies groups of properties that should be reseted or
	 *            NULL to reset all properties
	 */
	public void resetProperties(List<string> _theTags)
	{
		// Only Property objects change, not the dictionary, so iterating Keys is allowed. Null
		// resets every property and an empty list resets none. Properties defined with null tags
		// reset only on null.
		foreach(string key in mProps.Keys)
		{
			Property prop = mProps[key];
			if(_theTags == null || hasTag(prop, _theTags))
				prop.reset();
		}
	}
	
	/**
	 * Checks if prop has any of tags from list.
	 * @param theProp
	 * @param theTags
	 * @return
	 */
	private bool hasTag(Property theProp, List<string> theTags) {
		bool isFound = false;
		for (int i = 0; i < theTags.Count; i++) {
			if (theProp.getTags() != null && theProp.getTags().Contains(theTags[i])) {
				isFound = true;
				break;
			}
		}
		return isFound;
	}
	
	// Alerts the developer if a prop has not been registered
	private void checkPropertyExists(string theProp) {
		string missed = string.Empty;
		if (!mProps.ContainsKey(theProp))
			missed = theProp;

		if (missed.Length > 0) 
			Debug.Log("Unknown achievement property \"" + missed + "\". Check if it was correctly defined by defineProperty().");
	}
	
	// Alerts the developer if any prop in the list has not been registered
	private void checkPropertyExists(List<string> theProp) {
		string missed = string.Empty;
		for (int i = 0; i < theProp.Count; i++) {
			if (!mProps.ContainsKey(theProp[i]))
				missed = theProp[i]; 
		}
		
		if (missed.Length > 0) 
			Debug.Log("Unknown achievement property \"" + missed + "\". Check if it was correctly defined by defineProperty().");
	}
	
	/**
	 * Check if some achievements are reached.
	 * 
	 * @param theTags
	 *            check only achievements with particular tags (excludes
	 *            Achievement through props null tags)
	 */
	public void checkAchievements(List<string> theTags) {
		// Only active properties that match the tag filter are counted, and an unlock needs the
		// count to equal all related properties. With a filter, an achievement unlocks only if all
		// its properties carry a listed tag. For example, RUSH_LEVEL_TAG can unlock only the three
		// match achievements.
		foreach(string key in mAchievements.Keys)
		{
			Achievement acv = mAchievements[key];
			// Unlocked achievements are skipped, so each one is reported and saved at most once
			// per session from here.
			if(!acv.getUnlocked())
			{
				int counter = 0;
				for(int j=0;j<acv.getProps().Count;j++)
				{
					Property prop;
					mProps.TryGetValue(acv.getProps()[j], out prop);

					if(theTags == null || hasTag(prop, theTags))
					if(prop.isActive()) counter++;
				}
				if(counter == acv.getProps().Count)
				{
					acv.setUnlocked(true);
					
					Debug.Log("Unlocked "+acv.getName());
					// The flag saved below makes loadAchievementLocal repeat this platform unlock
					// at every later start.
					Game.gameServicesManager.UnlockAchievement(acv.getName());
					
					// Local Save
					Utilities.PlayerPrefs.SetBool(acv.getName(), true);
				}
			}
		}
		// Save Local
		Utilities.PlayerPrefs.Flush();
	}

	/// <summary>
	/// This restores only the unlocked flags, not property values. A missing key reads as false.
	/// </summary>
	private void loadAchievementLocal()
	{
		foreach(string key in mAchievements.Keys)
		{
			Achievement acv = mAchievements[key];
			
			bool isUnlocked = Utilities.PlayerPrefs.GetBool(acv.getName(), false);
			
			if (isUnlocked)
			{
				acv.setUnlocked(true);
				Game.gameServicesManager.UnlockAchievement(acv.getName());
			}
		}
	}
}
