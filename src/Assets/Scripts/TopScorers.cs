using UnityEngine;

public class TopScorers : MonoBehaviour {

	private TextMesh t;
	
	// Use this for initialization
	void Start () 
	{
		this.t = GetComponent<TextMesh>();
		t.text = "\n";
	}
	
	// Update is called once per frame
	void Update () {
	
		if((FacebookManager.Instance.TopScoreList != null) && (this.t.text.Length < 3))
		{
			string friendsString = string.Empty;

			for(int i = 0; i< FacebookManager.Instance.TopScoreList.Count; i++ )
			{
				friendsString += FacebookManager.Instance.TopScoreList[i]["name"];
				friendsString += " : ";

				int score = int.Parse(FacebookManager.Instance.TopScoreList[i]["score"]);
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

			t.text = friendsString;
		}
	}
}
