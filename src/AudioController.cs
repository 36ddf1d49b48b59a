/*
 * Wraps the MasterAudio library with named sound keys and two buses, "SFX" and "BGM". Effects play
 * at once through PlaySFX, while PlayBGM keeps the current music name in shared static state and
 * crossfades through silence when the name changes. Mute toggles set the master level or a bus to
 * 0 or 1. The SFX and BGM toggles also save their flag to player prefs, and the IsMuted checks
 * read the same volumes back, so the way PlayBGM switches tracks depends on the last toggle.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public static class AudioController 
{
    public const string SFX_ICE = "sfx_ice";
    public const string SFX_LOCK = "sfx_lock";
    public const string SFX_BACKPLANE_BREAK = "sfx_backplane";
    public const string SFX_FALL = "sfx_fall";
    public const string SFX_WIN = "sfx_pass";
    public const string SFX_LOSE = "sfx_fail";

    public const string SFX_BONUS_SHOOT = "sfx_bonus_shoot";
    public const string SFX_BONUS_CONVERT = "sfx_bonus_convert";

    public const string SFX_INVALID_SWAP = "sfx_unswap";
    public const string SFX_BOMB = "sfx_bomb";
    public const string SFX_ICE_BOMB = "sfx_icebomb";
    public const string SFX_LIGHTNING = "sfx_elec";
    public const string SFX_MONSTER_MOVE = "sfx_monster_move";
    public const string SFX_MONSTER_HURT = "sfx_monster_hurt";
    public const string SFX_MUD = "sfx_mud";
    public const string SFX_CLEAR = "sfx_clr";
    public const string SFX_STONE_BREAK = "sfx_stone";

    public const string SFX_COIN = "sfx_coin";
    public const string SFX_BUTTON = "sfx_button";

    public const string SFX_MAGIC_HIT = "sfx_magic";

    public const string SFX_STAR_1 = "resultscreen_star1";
    public const string SFX_STAR_2 = "resultscreen_star2";
    public const string SFX_STAR_3 = "resultscreen_star3";

    public const string BGM_MENU = "bgm_menu";
    public const string BGM_GAME_CHALLENGE = "bgm_game";
    public const string BGM_GAME_RUSH = "bgm_game_rush";

    /// <summary>
    /// Name of the track last requested through PlayBGM. It is set as soon as a request is
    /// accepted, before any fade finishes, so a repeat call during the fade is ignored.
    /// </summary>
    public static string currentBGMName = string.Empty;
    public static void PlaySFX(string name, float pitch = 1.0f)
    {
      MasterAudio.PlaySound(
        sourceName: name,
        pitch: pitch);
    }

    public static void PlayBGM(string name, bool forceRestart = false)
    {
      // A request for the track already playing is ignored unless forceRestart is set, so screens
      // can call this freely without restarting their music.
      if(!name.Equals(currentBGMName) || forceRestart)
      {
        if(!IsBGMMuted()) 
        {
          // Fades the bus to silence over 0.3 s and swaps the track in the callback. It then fades
          // back to full volume 1.0 over 0.3 s, whatever level the bus had before.
          MasterAudio.FadeBusToVolume("BGM", 0.0f, 0.3f, ()=> {
            MasterAudio.StopBus("BGM");
            MasterAudio.PlaySound(name);
            MasterAudio.FadeBusToVolume("BGM", 1.0f, 0.3f);
          });
        } else {
          // A muted bus switches without a fade, so its volume stays at 0 and it stays muted.
          MasterAudio.StopBus("BGM");
          MasterAudio.PlaySound(name);
        }
        currentBGMName = name;
      }
    }

    public static void SetGlobalVolume(float volume)
    {
      MasterAudio.MasterVolumeLevel = volume;
    }
    public static void SetSFXVolume(float volume)
    {
      MasterAudio.SetBusVolumeByName("SFX", volume);
    }
    public static void SetBGMVolume(float volume)
    {
      MasterAudio.SetBusVolumeByName("BGM", volume);
    }

    public static void ToggleGlobalMute(bool mute)
    {
      if(mute)
      {
        SetGlobalVolume(0.0f);
      }
      else {
        SetGlobalVolume(1.0f);
      }
    }
    public static void ToggleSFXMute(bool mute)
    {
      if(mute)
      {
        SetSFXVolume(0.0f);
      }
      else 
      {
        SetSFXVolume(1.0f);
      }

      // Only the SFX and BGM flags are saved, and Game.LoadAudioConfig reads them back at startup.
      // The global mute is not stored.
      Utilities.PlayerPrefs.SetBool("sfx_mute", mute);
      Utilities.PlayerPrefs.Flush();
    }
    public static void ToggleBGMMute(bool mute)
    {
      if(mute)
      {
        SetBGMVolume(0.0f);
      }
      else 
      {
        SetBGMVolume(1.0f);
      }
      Utilities.PlayerPrefs.SetBool("bgm_mute", mute);
      Utilities.PlayerPrefs.Flush();
    }

    public static bool IsGlobalMuted()
    {
      // Muted means exactly zero, which is what the toggles write. Any other level, however low,
      // counts as unmuted.
      return (MasterAudio.MasterVolumeLevel == 0);
    }
    public static bool IsSFXMuted()
    {
      GroupBus sfxBus = MasterAudio.GrabBusByName("SFX");
      return (sfxBus.volume == 0);
    }
    public static bool IsBGMMuted()
    {
      GroupBus bgmBus = MasterAudio.GrabBusByName("BGM");
      return (bgmBus.volume == 0);
    }

    [System.Obsolete()]
    public static void PlayAudio(AudioClip clip)
    {
    }
}
