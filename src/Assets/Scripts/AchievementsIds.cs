/*
 * Holds the achievement identifier strings passed to SocialManager's unlock methods, such as
 * BELL_RING from AchieveBell and POWER_KICKER_100 from YourSpeedSign. The fields are static but
 * not readonly, so any code can reassign them.
 */
using UnityEngine;

public class AchievementsIds
{
	//Achievements Ids
	public static string TRICKY_SHOT_KICKS_EXPERT_ID = "<ACHIEVEMENT_ID_KICKS_EXPERT>";
	public static string TRICKY_SHOT_KICKS_PROFESSIONAL_ID = "<ACHIEVEMENT_ID_KICKS_PROFESSIONAL>";
	public static string TRICKY_SHOT_KICKS_BEGINNER_ID = "<ACHIEVEMENT_ID_KICKS_BEGINNER>";
	public static string POWER_KICKER_100 = "<ACHIEVEMENT_ID_POWER_KICKER_100>";
	public static string BELL_RING = "<ACHIEVEMENT_ID_BELL_RING>";
	public static string TIMES_PLAYED = "<ACHIEVEMENT_ID_TIMES_PLAYED>";
	public static string BALLOON = "<ACHIEVEMENT_ID_BALLOON>";
}
