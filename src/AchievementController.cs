/*
 * Reports achievements to the platform social service. The static strings are the IDs passed in,
 * UnlockAchievement reports full progress for one of them, and ShowAchievementsUI opens the
 * platform's own achievement screen.
 */
using UnityEngine;
using System;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.SocialPlatforms;

public class AchievementController : MonoBehaviour
{
	public static string adrenaline = "ACHIEVEMENT_ID_ADRENALINE";
	public static string godFather = "ACHIEVEMENT_ID_GOD_FATHER";
	public static string bomberMan = "ACHIEVEMENT_ID_BOMBER_MAN";
	public static string killingMachine = "ACHIEVEMENT_ID_KILLING_MACHINE";
    public static string skillful = "ACHIEVEMENT_ID_SKILLFUL";
	public static string sniperKiller = "ACHIEVEMENT_ID_SNIPER_KILLER";
	public static string desperate = "ACHIEVEMENT_ID_DESPERATE";
	public static string cityIsYours = "ACHIEVEMENT_ID_CITY_IS_YOURS";
	public static string wild = "ACHIEVEMENT_ID_WILD";
	public static string rich = "ACHIEVEMENT_ID_RICH";
    private static Action<bool> cp;
    public static void InitAchievements()
    {
    }

    public static void UnlockAchievement(string achievementId)
    {
        // Progress 100 marks the achievement complete. When the user is not signed in, the call is
        // simply skipped, and the callback ignores the result.
        if (Social.localUser.authenticated)
            Social.ReportProgress(achievementId, 100.0f , s => { });

    }

    public static void ShowAchievementsUI()
    {
        Social.ShowAchievementsUI();
    }
}
