/*
 * Shows the first speed passed to setSpeed and ignores any later calls. A speed above the
 * leaderboard value is also reported to the leaderboard, analytics and Facebook. The text then
 * blinks, and the main camera stops following.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class YourSpeedSign : MonoBehaviour {

	private bool speedSet;
	private TextMesh speedText;
	// Use this for initialization
	void Start () {
		this.speedText = GetComponentInChildren<TextMesh>();
	}

	public void setSpeed(float speed)
	{
		if(!speedSet)
		{
			// Rounds to one decimal: 57.46 becomes 574.6, rounds to 575, and ends as 57.5.
			speed = Mathf.RoundToInt(speed * 10)/10f;
			string s;
			// Zero, negative and three-digit speeds show no decimals, so 123.4 displays as 123.
			if (speed > 0 && speed < 100){
				s = string.Format("{0:F1}", speed);
			} else {
				s = string.Format("{0:F0}", speed);
			}

			if(SocialManager.Instance != null && speed > SocialManager.Instance.getGameCenterScore(Social.localUser.id, SocialManager.SpeedLimitLBID))
			{
				// A speed of 99.6 rounds to 100, which unlocks the achievement.
				long roundedSpeed = Mathf.RoundToInt(speed);
				SocialManager.Instance.ReportScore(roundedSpeed, SocialManager.SpeedLimitLBID);

				if(roundedSpeed >= 100)
					SocialManager.Instance.UnlockAchievement(AchievementsIds.POWER_KICKER_100);

				var dict = new Dictionary<string, string>();
				dict.Add("Current Level", Application.loadedLevelName + "");
				dict.Add("Speed", speed + "");
				FlurryManager.Instance.TrackEvent("MaxBallSpeed", dict);
				
				FacebookManager.Instance.updateSpeedScore(speed);
			}

			speedText.text = s;
			speedSet = true;
			StartCoroutine(blinkText());
			Camera.main.GetComponent<CameraController>().StopFollowing();
		}
	}

	IEnumerator blinkText()
	{
		// The text shows for 0.65 s and hides for 0.45 s, repeating until the coroutine stops
		// along with this object.
		while (true) {
			speedText.renderer.enabled = true;
			yield return new WaitForSeconds(0.65f);
			speedText.renderer.enabled = false;
			yield return new WaitForSeconds(0.45f);
		}
	}
}
