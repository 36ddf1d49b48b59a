/*
 * Highlights a named booster ability during a tutorial. OnBeginTutorial fills the first matching
 * item just past its active cost and highlights its sprite, and OnFinishTutorial selects it, or
 * does nothing if no name matched.
 */
using UnityEngine;
using System.Collections.Generic;

public class lvl5Tutorial : MonoBehaviour {

	public string skillName;
	public Ability staff;

	void Start(){
	}

	public void OnBeginTutorial(){
		List<UsableItem> items = GameplayController.instance.boosterController.itemList;
		for(int i = 0; i < items.Count; i++){
			if(items[i].name.Equals(skillName)){
				staff = (Ability)items[i];
				staff.filler = staff.activeCost + 0.01f;
				GameplayController.instance.gameScreenController.HighlightObject(staff.itemSprite.gameObject);
				break;
			}
		}
	}

	public void OnFinishTutorial(){
		if(staff != null)GameplayController.instance.boosterController.SelectItem(staff);
	}
	
}
