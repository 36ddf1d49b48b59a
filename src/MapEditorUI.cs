/*
 * Holds the editor's input widgets and turns their contents into the values MapEditorController
 * saves; on load, the controller writes its fields back directly. The layer selector decides which
 * item palette is shown and how taps on the board are applied. ResetItemList refills the palette
 * with the item count for that layer and resets the preview to ID 0. The objective type selector
 * switches the treasure and formation panels, and GetSubObjective packs the data from the matching
 * panel into an Objective's argument list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads and writes the editor's input fields. Unparsable numbers fall back to 0, except the
/// max gem type, which falls back to 6, and the formation count, which falls back to 1.
/// </summary>
public class MapEditorUI : MonoBehaviour {

    public MapEditorController mapEditorController;
    public tk2dUITextInput textWorld;
    public tk2dUITextInput textMode;
    public tk2dUIToggleButtonGroup limitSelector;
    public tk2dUITextInput textLimitCount;
    public tk2dUITextInput[] StarConfigure;
    public tk2dUITextInput textMaxGemType;
    /// <summary>
    /// Palette sizes per layer; entries get IDs 0 to N − 1, matching the cases the controller and
    /// MapEditorItem handle: 0–1, 0–8 and 0–30.
    /// </summary>
    private const int ITEM_NUM_MAP_FORM = 2;
    private const int ITEM_NUM_OBSTACLE = 9;
    private const int ITEM_NUM_GEM = 31;
    public QuickDynamicList usableItemList;
    public MapEditorItem selectedItemImage;

    public MapController gemFormationMap;
    public MapController collectableColMap;

	public List<tk2dUITextInput> textTreasures;
    public tk2dUITextInput textFormationCount;

    public GameObject panelTreasure;
    public GameObject panelGemFormation;    
    public tk2dUIToggleButtonGroup layerSelector;
    public tk2dUIToggleButtonGroup objectiveTypeSelector;


	// Use this for initialization
	void Awake () {
        usableItemList.Initialize();
	}

    public string GetMapName()
    {
        return textWorld.Text;
    }

    public int GetGameMode()
    {
        int value = 0;
        int.TryParse(textMode.Text, out value);
        return value;
    }

    public int[] GetStarRequire()
    {
        int[] requires = new int[3];
        for(int i = 0; i < 3; i++)
        {
            int value = 0;
            int.TryParse(StarConfigure[i].Text, out value);
            requires[i] = value;
        }
        return requires;
    }

    public int GetLimitType()
    {
        return limitSelector.SelectedIndex;
    }

    public int GetLimitCount()
    {
        int value = 0;
        int.TryParse(textLimitCount.Text, out value);
        return value;
    }

    public int GetMaxGemType()
    {
        int value = 6;
        // TryParse writes 0 to the out value when it fails, so the fallback of 6 has to be set
        // again after it.
        if (!int.TryParse(textMaxGemType.Text, out value))
            value = 6;
        return value;
    }

    /// <summary>
    /// Always seven entries, in the order mode, limit type, limit count, max gem type and the three
    /// star scores.
    /// </summary>
    public List<int> GetMapSettingArray()
    {
        List<int> gameSetting = new List<int>();
        gameSetting.Add(GetGameMode());
        gameSetting.Add(GetLimitType());
        gameSetting.Add(GetLimitCount());
        gameSetting.Add(GetMaxGemType());
        int[] starsReq = GetStarRequire();
        for(int i = 0; i < 3; i++)
        {
            gameSetting.Add(starsReq[i]);
        }
        return gameSetting;
    }

    public int GetObjectiveType()
    {
        return objectiveTypeSelector.SelectedIndex;
    }

    /// <summary>
    /// Any mode other than 0 gives Arcade whatever objective type is selected. In mode 0, an
    /// objective type index outside 0–2 returns an Objective with no type set.
    /// </summary>
    public Objective GetSubObjective()
    {
        Objective newObjective = new Objective();
        if(GetGameMode() == 0)
        {
            if(GetObjectiveType() == 0)
            {                
                newObjective.SetObjectiveType(Objective.ObjectiveType.BackplaneDestroy);
            }
            else if(GetObjectiveType() == 1)
            {                
                newObjective.SetObjectiveType(Objective.ObjectiveType.TreasureCollect);
                newObjective.SetObjectiveArguments(GetTreasureDataArray());
            }
            else if(GetObjectiveType() == 2)
            {                
                newObjective.SetObjectiveType(Objective.ObjectiveType.GemOrdering);
                newObjective.SetObjectiveArguments(GetGemFormationArray());
            }
        }
        else
        {
            newObjective.SetObjectiveType(Objective.ObjectiveType.Arcade);
        }

        return newObjective;
    }

    /// <summary>
    /// A count that is zero, negative or unparsable becomes 1. Then comes one PositionX, PositionY
    /// pair for each marked cell, in list order, so two marked cells give 5 entries.
    /// </summary>
    public List<int> GetGemFormationArray()
    {
        //[0]
        // the required match amount
        // followed by row and column int
        List<int> gemFormation = new List<int>();

        int count = 0;
        int.TryParse(textFormationCount.Text, out count);
        if (count <= 0)
            count = 1;
        gemFormation.Add(count);

        for (int i = 0; i < gemFormationMap.GridList.Count; i++)
        {
            if (gemFormationMap.GridList[i].miscData == 1)
            {
                gemFormation.Add(gemFormationMap.GridList[i].PositionX);
                gemFormation.Add(gemFormationMap.GridList[i].PositionY);
            }
        }
        return gemFormation;
    }

    /// <summary>
    /// Always returns 3 + cell-count entries; missing or null text fields count as 0. With 8
    /// collectable cells this gives 11 entries, which LoadEditorFromMapData reads at indexes 0–10.
    /// </summary>
    public List<int> GetTreasureDataArray()
    {
        // the 0 ~ 2 tags are target number for treasures
        // 3 ~ 10 tags are the bit code for corresponding gems to collect (leave out red gem for now)
        List<int> treasureData = new List<int>();
        for (int i = 0; i < 3; i++)
        {
			if (i >= textTreasures.Count) {
				treasureData.Add (0);
			} else if (textTreasures [i] == null) {
				treasureData.Add (0);
			} else {
				int value = 0;
				int.TryParse (textTreasures [i].Text, out value);
				treasureData.Add (value);
			}
        }
        for(int i = 0; i < collectableColMap.GridList.Count; i++)
        {
            treasureData.Add(collectableColMap.GridList[i].miscData);
        }
        return treasureData;
    }

    public int GetEdittingLayer()
    {
        return layerSelector.SelectedIndex;
    }

    /// <summary>
    /// Each of the three known objective types shows at most one panel; any other index leaves the
    /// panels as they are.
    /// </summary>
    public void SelectObjectiveType()
    {
        if(GetObjectiveType() == 0)
        {
            panelTreasure.SetActive(false);
            panelGemFormation.SetActive(false);
        }
        else if(GetObjectiveType() == 1)
        {
            panelTreasure.SetActive(true);
            panelGemFormation.SetActive(false);
        }
        else if(GetObjectiveType() == 2)
        {
            panelTreasure.SetActive(false);
            panelGemFormation.SetActive(true);
        }
    }

    public void ResetItemList()
    {
        if(GetEdittingLayer() == 0)
        {
            usableItemList.SetItemCount(0);
            usableItemList.SetItemCount(ITEM_NUM_MAP_FORM);
        }
        else if(GetEdittingLayer() == 1)
        {
            usableItemList.SetItemCount(0);
            usableItemList.SetItemCount(ITEM_NUM_OBSTACLE);
        }
        else if(GetEdittingLayer() == 2)
        {
            usableItemList.SetItemCount(0);
            usableItemList.SetItemCount(ITEM_NUM_GEM);
        }
        // ID 0 is the delete or remove entry on every layer, so the preview starts on it after
        // each palette change.
        selectedItemImage.OnReloadContent(0);
    }

    public void SelectItemInList(tk2dUIItem sender)
    {
        // The sender must carry a MapEditorItem; the preview copies its ID and redraws, and that
        // ID is what the next board tap applies.
        MapEditorItem item = sender.GetComponent<MapEditorItem>();
        selectedItemImage.OnReloadContent(item.ID);
    }
}
