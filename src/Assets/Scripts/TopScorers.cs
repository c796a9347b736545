/*
 * Fills this TextMesh once with each friend's name and speed from FacebookManager's top score
 * list, as soon as that list becomes available.
 */
using UnityEngine;

public class TopScorers : MonoBehaviour {

	private TextMesh scoresText;
	
	// Use this for initialization
	void Start () 
	{
		this.scoresText = GetComponent<TextMesh>();
		// A one-character placeholder keeps the text under three characters, which Update treats
		// as not yet filled.
		scoresText.text = "\n";
	}
	
	// Update is called once per frame
	void Update () {
	
		if((FacebookManager.Instance.TopScoreList != null) && (this.scoresText.text.Length < 3))
		{
			string friendsString = string.Empty;

			for(int i = 0; i< FacebookManager.Instance.TopScoreList.Count; i++ )
			{
				friendsString += FacebookManager.Instance.TopScoreList[i]["name"];
				friendsString += " : ";

				int score = int.Parse(FacebookManager.Instance.TopScoreList[i]["score"]);
				// Scores are stored in tenths: 567 shows as 56.7, while 1234 becomes 123.4 and
				// shows as 123.
				float speed = (float)score/10;

				string speedString;
				if (speed > 0 && speed < 100){
					speedString = string.Format("{0:F1}", speed);
				} else {
					speedString = string.Format("{0:F0}", speed);
				}
				friendsString += speedString;
				friendsString += "  ";
			}

			scoresText.text = friendsString;
		}
	}
}
