// Stand-in for Steamworks.NET and its SteamManager script; no Steam client runs here, so nothing initializes.
using UnityEngine;

namespace Steamworks
{
	public static class SteamUserStats
	{
		public static bool SetAchievement(string pchName) { return false; }
		public static bool StoreStats() { return false; }
	}

	public static class SteamUtils
	{
		public static bool IsSteamInBigPictureMode() { return false; }
	}
}

public class SteamManager : MonoBehaviour
{
	public static bool Initialized { get { return false; } }
}
