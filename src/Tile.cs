/*
 * Represents one board piece. It holds a TileData record, capability flags and two sprite
 * renderers, and hands graphics, creation, upgrade, turn-end, transform and clear behaviour to
 * static classes chosen by tileData.tileType. SetTileProperties sets type, colour, health and
 * flags, then redraws. Damage lowers health, and at zero Clear awards points, notifies the tile
 * manager and game mode, then after delays detaches the tile from its grid and reports to
 * GameplayController. Delayed calls are bound to the tile's gameObject, so ResetProperties, which
 * cancels its tweens, also drops pending transform and clear callbacks before the tile is reused.
 */
using UnityEngine;

public class Tile : MonoBehaviour {

	//----------------COMPONENTS-------------------//
	public tk2dSpriteCollectionData defaultGemCollection;
	public tk2dSprite mainRender;
    public tk2dClippedSprite enhancementRender;
	public MeshRenderer mainMeshRenderer;
	public MeshRenderer enhancementMeshRenderer;
	public Color[] overlayColor;
	public Transform tileEffect;
	public LTDescr moveAction;
	//----------------PROPERTIES-------------------//
	public TileData tileData;
	public int Id;
	/// <summary>
	/// Score awarded when the tile clears; only SetValue raises it and ResetProperties zeroes it.
	/// </summary>
	private int value;
	public Grid grid;
    /// <summary>
    /// These flags are set per type by SetTileProperties. Damage reads isDestroyable,
    /// OnNearbyTileCleared reads isSensitive and checkSameColor reads isColored.
    /// </summary>
    public bool isColored;
    public bool isDroppable;
    public bool isSwappable;
    public bool isDestroyable;
    public bool isSensitive;
    public bool isShielded;
    public bool isSpecialActivable;
    /// <summary>
    /// isMoving and isTransforming stay raised during a delayed transform; isOnClearingProcess
    /// stays raised during the 0.2-second clear delay.
    /// </summary>
    public bool isMoving;
    public bool isOnClearingProcess;
    public bool isTransforming;

    public enum MoveFinishType {
        NO_ACTION,
        NO_ACTION_DIAGONAL,
        SWAP,
        BOUNCE,
        GROW
    }

    //--------------------------------------------//
	#region Monobehaviors
	void Awake(){
		// Each tile starts with its own TileData; TransformInto later replaces it with the passed
		// object by reference.
		tileData = new TileData();
        // Renderers left unassigned in the inspector are looked up on the sprite objects.
        if (mainMeshRenderer == null) mainMeshRenderer = mainRender.GetComponent<MeshRenderer>();
        if (enhancementMeshRenderer == null) enhancementMeshRenderer = enhancementRender.GetComponent <MeshRenderer>();
	}
	#endregion

	//--------------------------------------------//
	#region Tile Utility

	public void ResetProperties(){
        // Returns the tile to an empty NOT_REAL state with every flag cleared, so a reused tile
        // carries nothing from its last use. Cancelling tweens on the tile also drops the delayed
        // callbacks from TransformInto and Clear, since they are bound to this gameObject.
        tileData.tileType = TileData.TileType.NOT_REAL;
        tileData.tileColor = TileData.TileColor.NONE;
        tileData.tileHealth = 0;
        isColored = false;
        isDroppable = false;
        isSwappable = false;
        isDestroyable = false;
        isSensitive = false;
        isShielded = false;
        isSpecialActivable = false;
        isMoving = false;
        isOnClearingProcess = false;
        isTransforming = false;
        value = 0;

        if (LeanTween.isTweening(gameObject)) {
            LeanTween.cancel(gameObject);
        }
        if (LeanTween.isTweening(mainRender.gameObject)) {
            LeanTween.cancel(mainRender.gameObject);
        }
        // Any attached effect is handed back to ObjectManager and forgotten, so
        // SetTileBundleEffect will fetch a new one.
        if (tileEffect != null) {
            ObjectManager.Instance.ReturnUnknownThings(tileEffect.gameObject);
            tileEffect = null;
        }

        ResetDisplay();
	}

    /// <summary>
    /// Keeps the largest value offered: SetValue(50) then SetValue(30) leaves 50.
    /// </summary>
    public void SetValue (int newVal) {
        if (value < newVal) value = newVal;
    }
    public int GetValue () {
        return value;
    }

    /// <summary>
    /// Colour starts as NONE and only the cases that call SetTileColor change it, so NOT_REAL and
    /// NO_INIT_GEM_SLOT stay colourless. isSensitive and isShielded are not cleared here and keep
    /// earlier values. Health is written only for ice bombs, stones, monsters, treasure and coin
    /// gems. A caller passing only the type gets RED as the colour.
    /// </summary>
    public void SetTileProperties(TileData.TileType gtype, TileData.TileColor gcolor = TileData.TileColor.RED, int ghealth = 0) {
        tileData.tileType = gtype;
        tileData.tileColor = TileData.TileColor.NONE;
        isColored = false;
        isDroppable = false;
        isSwappable = false;
        isDestroyable = false;
        isSpecialActivable = false;
        switch (gtype){
        case TileData.TileType.NOT_REAL:
            break;
        case TileData.TileType.NO_INIT_GEM_SLOT:
            break;
        case TileData.TileType.NORMAL_GEM:
            isColored = true;
            isDroppable = true;
            isSwappable = true;
            isDestroyable = true;
            SetTileColor(gcolor);
            break;
        case TileData.TileType.TIME_GEM:
            isColored = true;
            isDroppable = true;
            isSwappable = true;
            isDestroyable = true;
            SetTileColor(gcolor);
            break;
        case TileData.TileType.LIGHTNING_GEM_VERTICAL:
        case TileData.TileType.LIGHTNING_GEM_HORIZONTAL:
        case TileData.TileType.LIGHTNING_GEM_DIAGONAL_TOPLEFT:
        case TileData.TileType.LIGHTNING_GEM_DIAGONAL_TOPRIGHT:
            isColored = true;
            isDroppable = true;
            isSwappable = true;
            isDestroyable = true;
            isSpecialActivable = true;
            SetTileColor(gcolor);
            break;
        case TileData.TileType.BOMB_GEM:
            isColored = true;
            isDroppable = true;
            isSwappable = true;
            isDestroyable = true;
            isSpecialActivable = true;
            SetTileColor(gcolor);
            break;
        case TileData.TileType.ICE_BOMB_GEM:
            isColored = true;
            isDroppable = true;
            isSwappable = true;
            isDestroyable = true;
            SetTileColor(gcolor);
            tileData.tileHealth = ghealth;
            break;
        // Magic gems are swappable and special but not colored, so checkSameColor never matches
        // them.
        case TileData.TileType.MAGIC_GEM:
            isDroppable = true;
            isSwappable = true;
            isDestroyable = true;
            isSpecialActivable = true;
            SetTileColor(gcolor);
            break;
        case TileData.TileType.STONE:
            isDestroyable = true;
            isSensitive = true;
            SetTileColor(TileData.TileColor.NONE, true);
            tileData.tileHealth = ghealth;
            break;
        case TileData.TileType.MUD:
            isDestroyable = true;
            isSensitive = true;
            SetTileColor(TileData.TileColor.NONE, true);
            break;
        case TileData.TileType.MONSTER:
            isDroppable = true;
            isDestroyable = true;
            isSensitive = true;
            SetTileColor(TileData.TileColor.NONE, true);
            tileData.tileHealth = ghealth;
            break;
        // Treasure is not destroyable, so Damage never lowers its health of 1 and never clears it.
        case TileData.TileType.TREASURE:
            isDroppable = true;
            isSwappable = true;
            SetTileColor(gcolor, true);
            tileData.tileHealth = 1;
            break;
        case TileData.TileType.COIN_GEM:
            isDestroyable = true;
            isDroppable = true;
            isSwappable = true;
            isSensitive = true;
            SetTileColor(gcolor, true);
            tileData.tileHealth = 1;
            break;
		}
        UpdateTileDisplay();

	}

    /// <summary>
    /// NONE becomes RED unless canBeNONE is set; stone, mud, monster, treasure and coin gem pass
    /// true.
    /// </summary>
    void SetTileColor(TileData.TileColor color, bool canBeNONE = false) {
        if(color == TileData.TileColor.NONE && !canBeNONE){
            tileData.tileColor = TileData.TileColor.RED;
        } else {
            tileData.tileColor = color;
        }
    }

    /// <summary>
    /// Both sprites go back to the first sprite of defaultGemCollection with identity rotation and
    /// scale. The enhancement layer sits at z -0.05 and its clip corner is reset to (1, 1).
    /// </summary>
    public void ResetDisplay() {
        mainRender.SetSprite(defaultGemCollection, 0);
        mainRender.color = Color.white;
        mainRender.transform.localPosition = Vector3.zero;
        mainRender.transform.localEulerAngles = Vector3.zero;
        mainRender.transform.localScale = Vector3.one;

        enhancementRender.SetSprite(defaultGemCollection, 0);
        enhancementRender.clipTopRight = Vector2.one;
        enhancementRender.transform.localPosition = new Vector3(0, 0, -0.05f);
        enhancementRender.transform.localEulerAngles = Vector3.zero;
        enhancementRender.transform.localScale = Vector3.one;

        transform.eulerAngles = Vector3.zero;
    }

	/// <summary>
	/// NOT_REAL hides both renderers; every other listed type draws itself through its static
	/// class's UpdateGraphic.
	/// </summary>
	public void UpdateTileDisplay() {
        switch(tileData.tileType) {
        case TileData.TileType.NOT_REAL:
            SetTileActive(false);
            SetTileEnhanceActive(false);
			break;
        case TileData.TileType.NO_INIT_GEM_SLOT:
			// The empty-slot marker is drawn only when GameConsts.MAP_EDITOR is set; during play
			// the slot is hidden.
			if(GameConsts.MAP_EDITOR){
				SetTileSprite("NoInitialGem");
				SetTileActive(true);
				SetTileEnhanceActive(false);
			} else {
                SetTileActive(false);
                SetTileEnhanceActive(false);
			}
			break;
        case TileData.TileType.NORMAL_GEM:
            NormalGem.UpdateGraphic(this);
            break;
        case TileData.TileType.TIME_GEM:
            TimeGem.UpdateGraphic(this);
            break;
        case TileData.TileType.LIGHTNING_GEM_VERTICAL:
        case TileData.TileType.LIGHTNING_GEM_HORIZONTAL:
        case TileData.TileType.LIGHTNING_GEM_DIAGONAL_TOPLEFT:
        case TileData.TileType.LIGHTNING_GEM_DIAGONAL_TOPRIGHT:
            LightningGem.UpdateGraphic(this);
            break;
        case TileData.TileType.BOMB_GEM:
            BombGem.UpdateGraphic(this);
            break;
        case TileData.TileType.ICE_BOMB_GEM:
            IceBombGem.UpdateGraphic(this);
            break;
        case TileData.TileType.MAGIC_GEM:
            MagicGem.UpdateGraphic(this);
            break;
        case TileData.TileType.STONE:
            Stone.UpdateGraphic(this);
            break;
        case TileData.TileType.MUD:
            Mud.UpdateGraphic(this);
            break;
        case TileData.TileType.MONSTER:
            Monster.UpdateGraphic(this);
            break;
        case TileData.TileType.TREASURE:
            Treasure.UpdateGraphic(this);
            break;
        case TileData.TileType.COIN_GEM:
            CoinGem.UpdateGraphic(this);
            break;
		}
	}

	public void SetTileSprite(string name){
		mainRender.SetSprite(name);
	}
    public void SetTileEnhancerSprite(string name) {
        enhancementRender.SetSprite(name);
    }
    /// <summary>
    /// Toggles only the MeshRenderer, so the GameObject and any child effect stay active while the
    /// tile is hidden.
    /// </summary>
    public void SetTileActive(bool active) {
		mainMeshRenderer.enabled = active;
	}
    public void SetTileEnhanceActive(bool active) {
		enhancementMeshRenderer.enabled = active;
	}

	/// <summary>
	/// An effect with the same name as the current one is kept; a different one is returned to the
	/// pool and replaced. Parenting with worldPositionStays false and zeroing the local pose
	/// centres the new effect on the tile. If the pool gives back null, tileEffect stays null.
	/// </summary>
	public void SetTileBundleEffect(string name = "") {
		bool doMake = true;
		if(tileEffect != null) {
			if(!tileEffect.name.Equals(name)) {
				ObjectManager.Instance.ReturnBundleEffect(tileEffect.gameObject);
				tileEffect = null;
			} else {
				doMake = false;
			}
		}
		if(doMake) {
			GameObject newEffect = ObjectManager.Instance.GetBundleEffect(name, true);
			if(newEffect != null) {
				tileEffect = newEffect.transform;
				newEffect.transform.SetParent(transform, false);
				newEffect.transform.localPosition = Vector3.zero;
                newEffect.transform.localEulerAngles = Vector3.zero;
			}
		}
	}

    /// <summary>
    /// NOT_REAL and NO_INIT_GEM_SLOT run no creation hook.
    /// </summary>
    public void OnCreated() {
        switch(tileData.tileType)
        {
        case TileData.TileType.NOT_REAL:
            break;
        case TileData.TileType.NORMAL_GEM:
            NormalGem.OnCreated(this);
            break;
        case TileData.TileType.TIME_GEM:
            TimeGem.OnCreated(this);
            break;
        case TileData.TileType.LIGHTNING_GEM_VERTICAL:
        case TileData.TileType.LIGHTNING_GEM_HORIZONTAL:
        case TileData.TileType.LIGHTNING_GEM_DIAGONAL_TOPLEFT:
        case TileData.TileType.LIGHTNING_GEM_DIAGONAL_TOPRIGHT:
            LightningGem.OnCreated(this);
            break;
        case TileData.TileType.BOMB_GEM:
            BombGem.OnCreated(this);
            break;
        case TileData.TileType.ICE_BOMB_GEM:
            IceBombGem.OnCreated(this);
            break;
        case TileData.TileType.MAGIC_GEM:
            MagicGem.OnCreated(this);
            break;
        case TileData.TileType.STONE:
            Stone.OnCreated(this);
            break;
        case TileData.TileType.MUD:
            Mud.OnCreated(this);
            break;
        case TileData.TileType.MONSTER:
            Monster.OnCreated(this);
            break;
        case TileData.TileType.TREASURE:
            Treasure.OnCreated(this);
            break;
        case TileData.TileType.COIN_GEM:
            CoinGem.OnCreated(this);
            break;
		}
    }

    /// <summary>
    /// The passed TileData becomes this tile's record by reference. When the type's
    /// TransformProcess reports a positive duration, the tile is flagged as moving and
    /// transforming, and its properties are applied only when that delay ends; otherwise they apply
    /// at once. Types without a case, such as COIN_GEM, take the immediate path. Returns the
    /// duration for callers to wait on.
    /// </summary>
    public float TransformInto(TileData newData) {
        tileData = newData;

        float timeAction = 0.0f;
        switch (tileData.tileType) {
            case TileData.TileType.NOT_REAL:
                break;
            case TileData.TileType.NORMAL_GEM:
                timeAction = NormalGem.TransformProcess(this);
                break;
            case TileData.TileType.TIME_GEM:
                timeAction = TimeGem.TransformProcess(this);
                break;
            case TileData.TileType.LIGHTNING_GEM_VERTICAL:
            case TileData.TileType.LIGHTNING_GEM_HORIZONTAL:
            case TileData.TileType.LIGHTNING_GEM_DIAGONAL_TOPLEFT:
            case TileData.TileType.LIGHTNING_GEM_DIAGONAL_TOPRIGHT:
                timeAction = LightningGem.TransformProcess(this);
                break;
            case TileData.TileType.BOMB_GEM:
                timeAction = BombGem.TransformProcess(this);
                break;
            case TileData.TileType.ICE_BOMB_GEM:
                timeAction = IceBombGem.TransformProcess(this);
                break;
            case TileData.TileType.MAGIC_GEM:
                timeAction = MagicGem.TransformProcess(this);
                break;
            case TileData.TileType.STONE:
                timeAction = Stone.TransformProcess(this);
                break;
            case TileData.TileType.MUD:
                timeAction = Mud.TransformProcess(this);
                break;
            case TileData.TileType.MONSTER:
                timeAction = Monster.TransformProcess(this);
                break;
            case TileData.TileType.TREASURE:
                timeAction = Treasure.TransformProcess(this);
                break;
        }

        if (timeAction > 0) {
            isTransforming = true;
            isMoving = true;
            LeanTween.delayedCall(gameObject, timeAction, () => {
                isTransforming = false;
                isMoving = false;
                SetTileProperties(tileData.tileType, tileData.tileColor, tileData.tileHealth);
            });
        } else {
            SetTileProperties(tileData.tileType, tileData.tileColor, tileData.tileHealth);
        }

        return timeAction;
    }

    /// <summary>
    /// NOT_REAL and NO_INIT_GEM_SLOT have no case and ignore upgrades.
    /// </summary>
    public void OnUpgrade() {
        switch(tileData.tileType)
        {
		case TileData.TileType.NORMAL_GEM:
			NormalGem.OnUpgrade(this);
			break;
        case TileData.TileType.TIME_GEM:
            TimeGem.OnUpgrade(this);
            break;
        case TileData.TileType.LIGHTNING_GEM_VERTICAL:
        case TileData.TileType.LIGHTNING_GEM_HORIZONTAL:
        case TileData.TileType.LIGHTNING_GEM_DIAGONAL_TOPLEFT:
        case TileData.TileType.LIGHTNING_GEM_DIAGONAL_TOPRIGHT:
            LightningGem.OnUpgrade(this);
            break;
		case TileData.TileType.BOMB_GEM:
			BombGem.OnUpgrade(this);
			break;
		case TileData.TileType.ICE_BOMB_GEM:
			IceBombGem.OnUpgrade(this);
			break;
		case TileData.TileType.MAGIC_GEM:
			MagicGem.OnUpgrade(this);
			break;
		case TileData.TileType.STONE:
			Stone.OnUpgrade(this);
			break;
		case TileData.TileType.MUD:
			Mud.OnUpgrade(this);
			break;
		case TileData.TileType.MONSTER:
			Monster.OnUpgrade(this);
			break;
		case TileData.TileType.TREASURE:
			Treasure.OnUpgrade(this);
			break;
		case TileData.TileType.COIN_GEM:
			CoinGem.OnUpgrade(this);
			break;
		}
	}

    /// <summary>
    /// Only monsters, mud and ice bombs act at turn end and return true; for every other type
    /// timeRef is overwritten with 0.
    /// </summary>
    public bool OnTurnEnded(ref float timeRef) {
        bool toReturn = false;
        float timeout = 0;
		
        if(tileData.tileType == TileData.TileType.MONSTER) {
			timeout = Monster.OnTurnEnded(this);
            toReturn = true;
        } else if (tileData.tileType == TileData.TileType.MUD) {
            timeout = Mud.OnTurnEnded(this);
            toReturn = true;
		} else if(tileData.tileType == TileData.TileType.ICE_BOMB_GEM) {
			timeout = IceBombGem.OnTurnEnded(this);			
			toReturn = true;
		}
        timeRef = timeout;
        return toReturn;
	}

    /// <summary>
    /// isDestroyable gates the decrement, but ice bombs and normal gems are then forced to zero
    /// health, so any hit clears them. Stones shake and monsters play a hurt sound on every hit,
    /// the killing one included. Returns true only when Clear was called; a stone with health 2
    /// drops to 1, shakes, is redrawn and returns false.
    /// </summary>
    public bool Damage() {
        if(isDestroyable) {
            tileData.tileHealth--;
        }
        if(tileData.tileType == TileData.TileType.ICE_BOMB_GEM
                || tileData.tileType == TileData.TileType.NORMAL_GEM) {
            tileData.tileHealth = 0;
		} else if(tileData.tileType == TileData.TileType.STONE) {
			LeanTween.moveLocal(mainRender.gameObject, new Vector2(0.1f, 0), 0.1f).setEase(LeanTweenType.easeShake);
		} else if(tileData.tileType == TileData.TileType.MONSTER) {
			AudioController.PlaySFX("sfx_monster_hurt", 1f);
		}
        if(tileData.tileHealth <= 0) {
            Clear();
            return true;
        } else {
            UpdateTileDisplay();
            return false;
        }
    }

    /// <summary>
    /// Only tiles SetTileProperties marked sensitive, such as stone, mud, monsters and coin gems,
    /// take damage when a neighbour clears.
    /// </summary>
    public void OnNearbyTileCleared () {
        if(isSensitive) {
            Damage();
        }
    }

    void Clear() {
        // This guard stops a second clear while the first is still pending, so points and
        // callbacks fire once per clear.
        if (isOnClearingProcess) {
            return;
        }
        GameplayController.instance.IncreasePoint(GetValue(), transform.position, true);

		grid.mapController.tileManager.OnTileCleared(this);
        float clearDuration = 0.2f;
        // A positive duration from the game mode replaces the tile's own clear animation entirely.
        // Otherwise the type handler supplies it, and unlisted types shrink to zero scale over 0.2
        // seconds.
        float preClearDuration = GameplayController.instance.gameModeController.OnPreTileClear(this);
        if (preClearDuration > 0) {
            clearDuration = preClearDuration;
        }
        else {
            switch (tileData.tileType)
            {
                case TileData.TileType.NORMAL_GEM:
                    clearDuration = NormalGem.OnClear(this);
                    break;
                case TileData.TileType.TIME_GEM:
                    clearDuration = TimeGem.OnClear(this);
                    break;
                case TileData.TileType.LIGHTNING_GEM_VERTICAL:
                case TileData.TileType.LIGHTNING_GEM_HORIZONTAL:
                case TileData.TileType.LIGHTNING_GEM_DIAGONAL_TOPLEFT:
                case TileData.TileType.LIGHTNING_GEM_DIAGONAL_TOPRIGHT:
                    clearDuration = LightningGem.OnClear(this);
                    break;
                case TileData.TileType.BOMB_GEM:
                    clearDuration = BombGem.OnClear(this);
                    break;
                case TileData.TileType.ICE_BOMB_GEM:
                    clearDuration = IceBombGem.OnClear(this);
                    break;
                case TileData.TileType.MAGIC_GEM:
                    clearDuration = MagicGem.OnClear(this);
                    break;
                case TileData.TileType.STONE:
                    clearDuration = Stone.OnClear(this);
                    break;
                case TileData.TileType.MUD:
                    clearDuration = Mud.OnClear(this);
                    break;
                case TileData.TileType.MONSTER:
                    clearDuration = Monster.OnClear(this);
                    break;
                case TileData.TileType.TREASURE:
                    clearDuration = Treasure.OnClear(this);
                    break;
                case TileData.TileType.COIN_GEM:
                    clearDuration = CoinGem.OnClear(this);
                    break;
                default:
                    LeanTween.scale(gameObject, new Vector3(0, 0, 1), clearDuration);
                    break;
            }
        }

        // Detaching from the grid and notifying GameplayController always happen after a fixed 0.2
        // seconds, whatever clearDuration is. The notice carries the tile's position offset by
        // -0.1 on z.
        isOnClearingProcess = true;
        LeanTween.delayedCall(gameObject, 0.2f, () => {
            isOnClearingProcess = false;
            Grid gridTemp = grid;
            if (gridTemp != null) {
                gridTemp.SetTile(null);
            }
            grid = null;
            GameplayController.instance.OnATileCleared(transform.position + new Vector3(0, 0, -0.1f), this);
        });

        // OnPostTileClear waits for the full clear duration, which may be longer or shorter than
        // the 0.2-second detach.
        LeanTween.delayedCall(gameObject, clearDuration, () => {
            GameplayController.instance.gameModeController.OnPostTileClear(this);
        });
	}

	#endregion

	//--------------------------------------------//
	#region STATIC METHODS

    static public bool checkSameColor(Tile tdata1, Tile tdata2){
        // Null tiles, uncoloured tiles and NONE colour never match. WILDCARD matches any other
        // coloured tile, including another WILDCARD.
        if(tdata1 == null || tdata2 == null) {
			return false;
		}
        if(!tdata1.isColored || !tdata2.isColored) {
			return false;
		}
        if(tdata1.tileData.tileColor == TileData.TileColor.NONE || tdata2.tileData.tileColor == TileData.TileColor.NONE) {
			return false;
		}
        if(tdata1.tileData.tileColor == TileData.TileColor.WILDCARD || tdata2.tileData.tileColor == TileData.TileColor.WILDCARD) {
			return true;
		}
		return (tdata1.tileData.tileColor == tdata2.tileData.tileColor);
	}
    /// <summary>
    /// Every pair must match, so a wildcard cannot join two different colours: RED, WILDCARD, BLUE
    /// passes RED with WILDCARD but fails RED against BLUE.
    /// </summary>
    static public bool checkSameColor(Tile tdata1, Tile tdata2, Tile tdata3)
    {
        return checkSameColor(tdata1, tdata2) && checkSameColor(tdata1, tdata3) && checkSameColor(tdata3, tdata2);
	}

	#endregion
}
