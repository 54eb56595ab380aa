// Stand-in for the Master Audio plug-in (not the plug-in; plays no sound): it keeps the state that
// the calls set, for the MasterAudio object in the scene.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class MasterAudio : MonoBehaviour
	{
		public static bool playlistMuted;
		public static float playlistVolume = 1f;
		public static List<string> mutedBuses = new List<string>();
		/// <summary>The sounds played, in order.</summary>
		public static List<string> played = new List<string>();

		public static MasterAudio Instance
		{
			get { return FindObjectOfType<MasterAudio>(); }
		}

		public static MasterAudio SafeInstance
		{
			get { return Instance; }
		}

		public static void PlaySound(string sType)
		{
			played.Add(sType);
		}

		public static void MutePlaylist()
		{
			playlistMuted = true;
		}

		public static void UnmutePlaylist()
		{
			playlistMuted = false;
		}

		public static void MuteBus(string sBusName)
		{
			if (!mutedBuses.Contains(sBusName))
			{
				mutedBuses.Add(sBusName);
			}
		}

		public static void UnmuteBus(string sBusName)
		{
			mutedBuses.Remove(sBusName);
		}

		public static void FadePlaylistToVolume(string sPlaylistControllerName, float fTargetVolume, float fFadeTime)
		{
			playlistVolume = fTargetVolume;
		}
	}
}
