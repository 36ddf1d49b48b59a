/*
 * Holds one achievement's id, the related property names given to the constructor, and an unlocked
 * flag that starts false and changes only through setUnlocked.
 */
using UnityEngine;
using System.Collections.Generic;

public class Achievement : ScriptableObject {

	private string mName;
	private List<string> mProps;

	private bool mUnlocked;

	// Constructors
	public Achievement(string theId, List<string> theRelatedProps)
	{
		mName = theId;

		mProps = theRelatedProps;

		// Not earned yet
		mUnlocked = false;
	}
	
	void Start () {
		mProps = new List<string>();
	}
	
	public string toString()
	{
		// Lowercase toString is a separate method, not an override of object.ToString, so string
		// conversion does not use it.
		return "[Achivement " + mName + "]";
	}
	
	// Setters & Getters
	public void setUnlocked(bool _value) {
		mUnlocked = _value;
	}
	public bool getUnlocked() {
		return mUnlocked;
	}
	
	public List<string> getProps() {
		return mProps;
	}

	public string getName()
	{
		return mName;
	}
}
