/// <summary>
/// Base state that stores the GameBox its subclasses drive.
/// </summary>
public class StGameBox:StateBase {
	protected GameBox mGameBox;

	public StGameBox(GameBox gb) {
		mGameBox = gb;
	}
}
