/*
 * Holds shared string keys and key prefixes, such as the per-level score and unlock prefixes, plus
 * ad app IDs; AdManager reads ADMOB_ANDROID_ID to initialize the ads SDK.
 */
using UnityEngine;

public class Constants
{
	public Constants()
	{
	}

	public static string LEVEL_SCORE = "level_score_";
	public static string LEVEL_OPEN = "level_open_";

	public static string CURRENT_LEVEL = "current_level";

	public static string TOTAL_STARS = "total_stars";
	public static string TOTAL_STARS_PER_LEVEL = "total_level_stars";

	public static string VOLUME_LEVEL = "volume_level";

	public static string ADMOB_ANDROID_ID = "ADMOB_ANDROID_APP_ID_PLACEHOLDER";
	public static string ADMOB_IOS_ID = "ADMOB_IOS_APP_ID_PLACEHOLDER";
}
