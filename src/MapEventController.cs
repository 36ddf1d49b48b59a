/*
 * Runs board-wide events that are passed a MapController. These reshuffle when no move is left,
 * queue every activatable special gem, turn tiles into special gems with one bonus shot per
 * remaining move or second, and pay bonus points for the remaining limit. The timed events keep
 * GameplayController.instance out of its flow while animations play, by freezing it or raising
 * gameInterceptorCount, and hand control back through SetExecutionDelay or cascadeFlag. The two
 * splash flags make each splash show once until ResetInstance.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapEventController : MonoBehaviour 
{
    public tk2dSpriteAnimator bonusSpawnPos;
    public bool shownBonusSplash;
    public bool shownVictorySplash;

    public void ResetInstance()
    {
        shownBonusSplash = false;
        shownVictorySplash = false;
    }

    /// <summary>
    /// Only swappable, droppable and coloured tiles are shrunk and shuffled; the rest keep their
    /// grid. The tiles shrink over 0.3 s, are shuffled at once, and regrow from 0.4 s. At 0.55 s
    /// the game unfreezes with a 0.5 s delay and a cascade pass.
    /// </summary>
    public void NoMoreMove(MapController mapController)
    {
        List<Grid> swappableGrids = new List<Grid>();
        for (int i = 0; i < mapController.GridList.Count; i++)
        {
            Grid gr = mapController.GridList[i];
            Tile tl = gr.GetTile();
            if (tl == null)
            {
                continue;
            }

            if (tl.isSwappable && tl.isDroppable && tl.isColored)
            {
                swappableGrids.Add(gr);
            }
        }

        Vector3 center = new Vector3(transform.position.x, transform.position.y, GameConsts.TILE_LOCAL_Z);
        float longestEffTime = 0f;
        for (int i = 0; i < swappableGrids.Count; i++)
        {
            Grid gr = swappableGrids[i];
            Tile tl = gr.GetTile();
            float effTime = 0.3f;
            LeanTween.scale(tl.gameObject, new Vector3(0f, 0f, 1f), effTime);
            if (effTime > longestEffTime)
            {
                longestEffTime = effTime;
            }
        }
        longestEffTime += 0.1f;

        // Tiles change grids here while they are still shrinking, so the callback below reads each
        // grid's tile afresh.
        mapController.tileSpawner.RandomSwapTiles(swappableGrids);

        LeanTween.delayedCall(longestEffTime,
                () =>
                {
                    for (int i = 0; i < swappableGrids.Count; i++)
                    {
                        Grid gr = swappableGrids[i];
                        Tile tl = gr.GetTile();

                        if (tl == null)
                        {
                            continue;
                        }

                        // Puts the tile back at the grid origin at tile depth before easing it to
                        // the centre and scaling it back to full size.
                        tl.transform.localPosition = new Vector3(0f, 0f, GameConsts.TILE_LOCAL_Z);
                        float effTime = GameConsts.TIME_BREAK_ANIMATION + 0.1f;
                        gr.MoveTileToCenter(0.1f, Tile.MoveFinishType.NO_ACTION);
                        LeanTween.scale(tl.gameObject, Vector3.one, effTime);
                    }
                }
                );

        // Freezing stops UpdateGameFlow until the callback below clears it.
        GameplayController.instance.isGameFreezed = true;
        LeanTween.delayedCall(longestEffTime + 0.15f, 
            () =>
            {
                GameplayController.instance.SetExecutionDelay(GameConsts.TIME_DELAY_AFTER_REROLLMAP);
                GameplayController.instance.isGameFreezed = false;
                GameplayController.instance.cascadeFlag = true;
            });

    }

    /// <summary>
    /// Adds every activatable special tile on the board to the cascade list and reports whether any
    /// was found.
    /// </summary>
    public bool SweepSpecialGem(MapController mapController)
    {
        bool processed = false;
        for (int i = 0; i < mapController.GridList.Count; i++)
        {
            Grid gr = mapController.GridList[i];
            Tile tl = gr.GetTile();
            if (tl != null && tl.isSpecialActivable)
            {
                mapController.tileManager.cascadingTiles.Add(tl);
                processed = true;
            }
        }
        return processed;
    }

    public bool BonusSpawn(MapController mapController, int maxConvert = -1)
    {
        bool processed = false;
        int sweepNum = 0;
        if (GameManager.Instance.GetLimitType() == MapData.LimitMode.Time)
        {
            // Remaining time is truncated, so 4.9 s gives 4 shots.
            sweepNum = (int)GameManager.Instance.TimeRemain;
        }
        else
        {
            sweepNum = GameManager.Instance.MoveRemain;
        }
        
        // A positive maxConvert caps the count and marks the call as having work left. For
        // example, 9 moves with a cap of 6 give 6 shots.
        if (maxConvert > 0 && sweepNum > maxConvert)
        {
            sweepNum = maxConvert;
            processed = true;
        }

        List<Tile> tiles = MapController.GetElegibleBonusTile(mapController, sweepNum);
        if (tiles.Count < sweepNum)
        {
            processed = true;
        }

        if (sweepNum > 0)
        {
            processed = true;
            float splashDelay = ShowBonusSplash();

            float longestDelay = 0f;
            float showBonusGap = 0.075f;
            // Starts one gap early so the first shot fires right when the splash ends; each later
            // shot comes 0.075 s after the one before.
            float newSpawnDelay = -showBonusGap + splashDelay;

            for (int i = 0; i < tiles.Count; i++)
            {
                Tile targetTile = tiles[i];
                // Moving or clearing tiles are skipped and do not push the schedule back.
                if (!targetTile.isMoving && !targetTile.isOnClearingProcess)
                {
                    newSpawnDelay += showBonusGap;
                    float preConvertingDelay = newSpawnDelay;

                    float effTime = CommonEffects.PreConvertingEffect(mapController, bonusSpawnPos.transform, targetTile.transform);

                    // Compresses the effect length to 0.8 s plus a fifth of it, so 1 s stays 1 s
                    // and 0.5 s becomes 0.9 s.
                    effTime = effTime * 0.2f + 0.8f;

                    preConvertingDelay += effTime;

                    Vector3 startPos = bonusSpawnPos.transform.position + new Vector3(0f, 0f, -1f);
                    Vector3 endPos = targetTile.transform.position + new Vector3(0f, 0f, -1f);

                    LeanTween.delayedCall(
                        newSpawnDelay,
                        () =>
                        {
                            bonusSpawnPos.PlayFromFrame("bonus_time_click", 0);
                            // Each shot spends one unit of the move or time limit.
                            GameManager.Instance.ReduceLimit();  

                            GameObject bullet = ObjectManager.Instance.GetBundleEffect("bonusBullet");
                            bullet.transform.position = startPos;
                            bullet.SetActive(true);

                            Vector3 difVec = startPos - endPos;
                            float angle = Mathf.Atan2(difVec.y, difVec.x) * Mathf.Rad2Deg;
                            bullet.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

                            AudioController.PlaySFX("sfx_bonus_shoot");

                            // The spline's middle point is the midpoint jittered by up to 4 units
                            // each way, then clamped to ±4.2 horizontally and ±5.5 vertically.
                            float x = (startPos.x + endPos.x) / 2 + Random.Range(-4f, 4f);
                            float y = (startPos.y + endPos.y) / 2 + Random.Range(-4f, 4f);
                            float xBoundary = 4.2f;
                            float yBoundary = 5.5f;

                            if (x >  xBoundary) x = xBoundary;
                            if (x < -xBoundary) x = -xBoundary;
                            if (y >  yBoundary) y = yBoundary;
                            if (y < -yBoundary) y = -yBoundary;

                            Vector3 xPos = new Vector3(x, y, endPos.z);
                            // Start and end appear twice because LeanTween splines use the first
                            // and last points as control points and not as stops.
                            Vector3[] Path = new Vector3[]
                            {
                            startPos, startPos, xPos, endPos, endPos
                            };
                            LeanTween.moveSpline(bullet.gameObject, Path, effTime)
                                .setOnComplete(
                                () =>
                                {
                                    LeanTween.delayedCall(1f,
                                        () =>
                                        {
                                            ObjectManager.Instance.ReturnBundleEffect(bullet);
                                        }
                                    );
                                }
                                );
                        }
                    );

                    preConvertingDelay += 0.3f;

                    LeanTween.delayedCall(
                        preConvertingDelay,
                        () =>
                        {
                            // Random.Range(0, 3) excludes 3, so one of the first three special
                            // types is picked. Colour and health carry over, and the conversion is
                            // worth 600 points.
                            targetTile.SetTileProperties(GameConsts.TILE_GROUP_SPECIAL_EFFECT[Random.Range(0, 3)], targetTile.tileData.tileColor, targetTile.tileData.tileHealth);
                            GameplayController.instance.IncreasePoint(60, targetTile.transform.position, true);
                            AudioController.PlaySFX("sfx_bonus_convert");
                        }
                    );
                    
                    if (preConvertingDelay > longestDelay)
                    {
                        longestDelay = preConvertingDelay;
                    }
                }
            }

            // Blocks flow and input until the last conversion's time has passed, then releases
            // them with a 0.08 s delay.
            GameplayController.instance.gameInterceptorCount++;
            LeanTween.delayedCall(longestDelay,
                () =>
                {
                    GameplayController.instance.SetExecutionDelay(0.03f);
                    GameplayController.instance.gameInterceptorCount--;
                });
        }
        return processed;
    }

    public bool BonusPoint(MapController mapController)
    {
        bool processed = false;
        int sweepNum = 0;
        if (GameManager.Instance.GetLimitType() == MapData.LimitMode.Time)
        {
            sweepNum = (int)GameManager.Instance.TimeRemain;
        }
        else
        {
            sweepNum = GameManager.Instance.MoveRemain;
        }

        if (sweepNum > 0)
        {
            // Pays 500 points per remaining move or whole second, so 7 moves give 3500. The limit
            // itself is left as it is, and the flow is held for 1.5 s.
            int amount = sweepNum * 500;
            GameplayController.instance.gameMessageManager.ShowPointBubble("+ {0} BONUS!", amount, 
                mapController.transform.position + new Vector3(0f, 0f, GameConsts.EFFECT_LOCAL_Z));
            GameManager.Instance.Point += amount;
            
            GameplayController.instance.gameInterceptorCount++;
            LeanTween.delayedCall(1.5f,
                () =>
                {
                    GameplayController.instance.SetExecutionDelay(0.03f);
                    GameplayController.instance.gameInterceptorCount--;
                });
        }
        return processed;
    }

    public float ShowBonusSplash()
    {
        float delay = 0f;
        // Only the first call after ResetInstance shows the message and returns its length; later
        // calls return 0.
        if (!shownBonusSplash)
        {
            delay = GameplayController.instance.gameMessageManager.ShowMessage(GameplayController.instance.gameMessageManager.messageBonusTime);
            shownBonusSplash = true;
        }
        return delay;
    }

    public float ShowVictorySplash()
    {
        float delay = 0f;
        // Only records the flag; the delay returned is always 0.
        if (!shownVictorySplash)
        {
            shownVictorySplash = true;
        }
        return delay;
    }

    public void CollectTile(Tile tile)
    {
        ObjectManager.Instance.ReturnTileToPool(tile);
    }
}
