/*
 * Static handlers for the time gem. The creation, transform, upgrade and turn-end hooks do
 * nothing, while clearing runs Activate, then the normal gem's clear, and returns that clear's
 * duration.
 */
using UnityEngine;

public class TimeGem
{
	private const string CLOCK_EFFECT_NAME = "gemClock";

	public static void OnCreated(Tile tile)
	{
	}

	public static float TransformProcess(Tile tile)
	{
		return 0f;
	}

	public static void OnUpgrade(Tile tile)
	{
	}

	public static void OnTurnEnded(Tile tile)
	{
	}

	public static float OnClear(Tile tile)
	{
		Activate(tile);
		// The 0.3 default is overwritten by NormalGem's duration.
		float duration = 0.3f;
		duration = NormalGem.OnClear(tile);
		return duration;
	}

	public static void UpdateGraphic(Tile tile)
	{
		NormalGem.UpdateGraphic(tile);
		tile.SetTileBundleEffect("gemClock");
	}

	public static void Activate(Tile tile)
	{
		AudioController.PlaySFX("sfx_clr");
		// Acts only on time-limited levels; otherwise only the sound plays.
		if (GameManager.Instance.GetLimitType() != MapData.LimitMode.Time)
		{
			return;
		}
		// During play the gem adds 10 s; once either ending flag is set it awards 20 points at the
		// tile instead.
		if (!GameplayController.instance.preEndingFlag && !GameplayController.instance.postEndingFlag)
		{
			GameManager.Instance.TimeRemain += 10f;
		}
		else
		{
			GameplayController.instance.IncreasePoint(20, tile.transform.position);
		}
	}
}
