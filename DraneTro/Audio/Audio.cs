/*
 * Static audio service that keeps one AudioPlayer per named AudioEvent, each with its own
 * AudioSource on a single persistent "Audio" GameObject. Init must run first: before it, lookups
 * return a shared player with no event or source, and group queries report muted. Groups are muted
 * by event tag through one shared muter token. The muted group names are saved to PlayerPrefs
 * joined by '|', and the next Init restores them and re-mutes matching players as they are
 * created.
 */
using DraneTro.Async;
using DraneTro.Tweens;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DraneTro.Audio {
    public static class Audio {

        public static event Action<string, bool> groupMutedChanged;

        public static void Init(AudioEvent[] audioEvents) {
            if(audioEvents == null) throw new ArgumentNullException("audioEvents");

            m_audioEvents = new Dictionary<string, AudioEvent>();
            m_players = new Dictionary<string, AudioPlayer>();
            m_mutedGroups = new List<string>();
            // Calling Init again destroys the previous root and with it every AudioSource made
            // before, then rebuilds the dictionaries from scratch.
            if(m_rootObject) UnityEngine.Object.Destroy(m_rootObject);
            m_rootObject = new GameObject("Audio");
            GameObject.DontDestroyOnLoad(m_rootObject);

            // Empty entries are dropped, so an empty pref mutes nothing.
            m_mutedGroups = PlayerPrefs.GetString(PREFS_KEY).Split('|', StringSplitOptions.RemoveEmptyEntries).ToList();

            foreach(var audioEvent in audioEvents) {
                if(audioEvent == null) throw new ArgumentNullException("audioEvents[]");

                // A duplicate name is logged and skipped, so the first event with that name keeps
                // the player.
                if(m_audioEvents.ContainsKey(audioEvent.name)) {
                    Debug.LogErrorFormat("There are several AudioEvents with the same name {0}", audioEvent.name);
                } else CreatePlayer(audioEvent);
            }
        }

        private static AudioPlayer CreatePlayer(AudioEvent audioEvent) {
            m_audioEvents.Add(audioEvent.name, audioEvent);
            var source = m_rootObject.AddComponent<AudioSource>();
            // Sources start silent and non-spatial, and nothing is heard until the player's volume
            // is set.
            source.playOnAwake = false;
            source.spatialBlend = 0f;
            source.volume = 0f;
            var player = new AudioPlayer(audioEvent, source);
            m_players.Add(audioEvent.name, player);

            if(m_mutedGroups.Contains(player.audioEvent.tag)) {
                player.AddMuter(m_globalMuter);
            }
            return player;
        }

        public static bool isGroupMuted(string name) {
            // Before Init there is no group list, so every group counts as muted.
            if(m_mutedGroups == null) return true;

            return m_mutedGroups.Contains(name);
        }

        public static void SetGroupMuted(string name, bool muted) {
            if(m_mutedGroups == null) return;

            // Returning when nothing changes means groupMutedChanged fires and PlayerPrefs is
            // written only on a real change.
            if(isGroupMuted(name) == muted) return; 

            if(muted) {
                m_mutedGroups.Add(name);

                foreach(var kvp in m_players) {
                    var player = kvp.Value;
                    if(player.audioEvent.tag == name) {
                        player.AddMuter(m_globalMuter);
                    }
                }
            } else {
                m_mutedGroups.Remove(name);

                foreach(var kvp in m_players) {
                    var player = kvp.Value;
                    if(player.audioEvent.tag == name) {
                        player.RemoveMuter(m_globalMuter);
                    }
                }
            }

            PlayerPrefs.SetString(PREFS_KEY, string.Join("|", m_mutedGroups));
            if(groupMutedChanged != null) groupMutedChanged(name, muted);
        }

        public static AudioPlayer GetPlayer(string name) {
            if(m_audioEvents == null) return m_nullPlayer;

            // Unknown names throw here, while the overload that takes an AudioEvent creates a
            // player on demand.
            if(!m_audioEvents.TryGetValue(name, out var audioEvent)) throw new ArgumentOutOfRangeException("name", "AudioEvent with name " + name + " not exists");
            return GetPlayer(audioEvent);
        }

        public static AudioPlayer GetPlayer(AudioEvent audioEvent) {
            if(m_players == null) return m_nullPlayer;

            if(!m_players.TryGetValue(audioEvent.name, out var player)) player = CreatePlayer(audioEvent);
            return player;
        }

        private const string PREFS_KEY = "DraneTro.Audio.mutedGroups";
        private static Dictionary<string, AudioEvent> m_audioEvents = null;
        private static Dictionary<string, AudioPlayer> m_players = null;
        private static GameObject m_rootObject = null;
        private static List<string> m_mutedGroups = null;

        /// <summary>
        /// One token serves all group mutes, and AudioPlayer ignores a token it already holds, so
        /// muting a group twice has no extra effect.
        /// </summary>
        private static readonly object m_globalMuter = new object();
        private static readonly AudioPlayer m_nullPlayer = new AudioPlayer(null, null);
    }
}
