/// <summary>
/// Holds the current run's map id, scores, step counts and ad-revive flag.
/// </summary>
public class MGameInfo {

	public int mapID;
	public int currentScore;
	public int bestScore;
	public int step;
	public int leastStep=200;

	public bool alreadyReviveByAD;

	public MGameInfo(){
	}

	}
