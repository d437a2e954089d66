/// <summary>
/// Score snapshot sent on each break. The constructor takes the running total first, so GameBox
/// passes mScore as totalScore and addScore as score.
/// </summary>
public class dGameUpdateData {
	public readonly int score;
	public readonly int totalScore;
	public readonly int count;
	public readonly float progress;

	public dGameUpdateData(){}

	public dGameUpdateData(int _totalScore, int _score, int _count, float _progress){
		score = _score;
		totalScore = _totalScore;
		count = _count;
		progress = _progress;
	}
}
