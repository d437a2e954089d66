/// <summary>
/// State machine for a GameBox. It registers init, idle, shoot, win and failed states under string
/// keys, each holding the same GameBox, and drops that reference on destroy.
/// </summary>
public class SmGameBox:StateMachine {
	public const string INIT = "init";
	public const string IDLE = "idle";
	public const string SHOOT = "shoot";
	public const string WIN = "win";
	public const string FAILED = "failed";
	private GameBox mGameBox;

	public SmGameBox(string name, GameBox gb) : base(name) {
		mGameBox = gb;
		AddState(INIT, new StGameBoxInit(gb));
		AddState(IDLE, new StGameBoxIdle(gb));
		AddState(SHOOT, new StGameBoxShoot(gb));
		AddState(WIN, new StGameBoxWin(gb));
		AddState(FAILED, new StGameBoxFailed(gb));
	}

	public override void OnDestroy() {
		base.OnDestroy();
		mGameBox = null;
	}
}
