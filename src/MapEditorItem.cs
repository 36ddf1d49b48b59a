/*
 * Shows the sprite for one entry in the item palette. When the dynamic list reloads an entry, the
 * entry stores its position as ID and picks a sprite by the editor's current layer. Per layer, the
 * IDs follow the same numbering MapEditorController uses when it applies the selection to the
 * board, so one ID drives both the picture and the edit. The same component is the selected-item
 * preview whose ID the controller reads.
 */
using UnityEngine;

public class MapEditorItem : MonoBehaviour, DynamicListListenerInterface {

    public tk2dSprite render;
    /// <summary>
    /// Stays −1 until the first reload; the controller treats −1 as an unknown ID on each layer.
    /// </summary>
    public int ID = -1;
    public MapEditorUI mapEditorUI;

    public void OnReloadContent(int id)
    {
        ID = id;
        if (mapEditorUI.GetEdittingLayer() == 0)
        {
            SetMapFormItem(id);
        }
        else if (mapEditorUI.GetEdittingLayer() == 1)
        {
            SetObstacleItem(id);
        }
        else if (mapEditorUI.GetEdittingLayer() == 2)
        {
            SetGemItem(id);
        }
    }

    private void SetMapFormItem(int id)
    {
        switch (id)
        {
            case 0:
                render.SetSprite("Delete");
                break;
            case 1:
                render.SetSprite("Add");
                break;
            default:
                render.SetSprite("BaseGrid");
                break;
        }
    }
    private void SetObstacleItem(int id)
    {
        switch (id)
        {
            case 0:
                render.SetSprite("Delete");
                break;
            case 1:
            case 2:
            case 3:
                // IDs 1–3 map to "Backplane1" to "Backplane3", and the lock IDs 7 and 8 map to
                // "Lock1" and "Lock2".
                render.SetSprite("Backplane" + id);
                break;
            case 4:
            case 5:
            case 6:
                render.SetSprite("Frosted" + (id - 3));
                break;
            case 7:
            case 8:
                render.SetSprite("Lock" + (id - 6));
                break;
            default:
                render.SetSprite("BaseGrid");
                break;
        }
    }

    private void SetGemItem(int id)
    {
        switch (id)
        {
            case 0:
                render.SetSprite("Delete");
                break;
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
                render.SetSprite("Orb" + id);
                break;
            case 7:
                render.SetSprite("MagicGem");
                break;
            case 8:
            case 9:
            case 10:
                render.SetSprite("Stone" + (id - 7));
                break;
            case 11:
                render.SetSprite("Mud");
                break;
            case 12:
                render.SetSprite("Monster");
                break;
            case 13:
            case 14:
            case 15:
                // The sprite name contains a space, so ID 14 gives "Treasure 2".
                render.SetSprite("Treasure " + (id - 12));
                break;
            case 16:
                render.SetSprite("Clock");
                break;
            case 17:
                render.SetSprite("IcedBomb");
                break;
            case 18:
                render.SetSprite("Lightning Col");
                break;
            case 19:
                render.SetSprite("Lightning Row");
                break;
            case 20:
            case 21:
            case 22:
            case 23:
            case 24:
            case 25:
            case 26:
            case 27:
            case 28:
                // ID 23 gives "IceBombCountDown4", matching the countdown the controller sets for
                // the same ID.
                render.SetSprite("IceBombCountDown" + (id - 19));
                break;
            case 29:
                render.SetSprite("NoInitialGem");
                break;
            case 30:
                render.SetSprite("Orb8");
                break;
            default:
                render.SetSprite("BaseGrid");
                break;
        }
    }
}
