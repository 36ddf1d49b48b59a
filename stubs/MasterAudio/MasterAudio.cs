// Stands in for the Master Audio plugin (DarkTonic.MasterAudio). No sound: sounds played are logged
// (the last one kept), bus and master volumes are kept, so mute state reads back; fades end at once.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class GroupBus
    {
        public string busName;
        public float volume = 1f;
    }

    public static class MasterAudio
    {
        static readonly Dictionary<string, GroupBus> buses = new Dictionary<string, GroupBus>();
        static float masterVolume = 1f;

        public static string LastSound { get; private set; }

        public static float MasterVolumeLevel
        {
            get { return masterVolume; }
            set
            {
                Debug.Log("[MasterAudio] MasterVolumeLevel " + value);
                masterVolume = value;
            }
        }

        public static void PlaySound(string sourceName, float pitch = 1f)
        {
            Debug.Log("[MasterAudio] PlaySound " + sourceName + (pitch != 1f ? " pitch " + pitch : ""));
            LastSound = sourceName;
        }

        public static GroupBus GrabBusByName(string busName)
        {
            GroupBus bus;
            // A name with no bus yet makes and keeps a new one at volume 1, whereas Master Audio
            // gives null for a bus that does not exist.
            if (!buses.TryGetValue(busName, out bus)) buses[busName] = bus = new GroupBus { busName = busName };
            return bus;
        }

        public static void SetBusVolumeByName(string busName, float newVolume)
        {
            Debug.Log("[MasterAudio] SetBusVolumeByName " + busName + " " + newVolume);
            GrabBusByName(busName).volume = newVolume;
        }

        public static void FadeBusToVolume(string busName, float newVolume, float fadeTime, Action completionCallback = null)
        {
            Debug.Log("[MasterAudio] FadeBusToVolume " + busName + " " + newVolume + " in " + fadeTime + "s");
            GrabBusByName(busName).volume = newVolume;
            if (completionCallback != null) completionCallback();
        }

        public static void StopBus(string busName) { Debug.Log("[MasterAudio] StopBus " + busName); }
    }
}
