/// <summary>
/// High score of a level
/// </summary>
public class HighScore {

	private int levelNumber;
	private float scoreValue;

	public HighScore(int levelNumber, float scoreValue) {
		this.levelNumber = levelNumber;
		this.scoreValue = scoreValue;
	}

	/// <summary>
	/// The level number is fixed at construction; only ScoreValue can change afterward, through its
	/// setter.
	/// </summary>
	public int LevelNumber {
		get { return levelNumber; }
	}

	public float ScoreValue {
		get { return scoreValue; }
		set { scoreValue = value; }
	}
}
