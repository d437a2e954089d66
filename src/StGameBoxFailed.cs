/*
 * Failed state: starts the ball break with its sound, then polls the break each update and calls
 * GameGlobal.OnGameFailed once when it ends.
 */
using UnityEngine;

public class StGameBoxFailed : StGameBox {

	private int mStep;

	public StGameBoxFailed(GameBox gb) : base(gb) {}

	public override bool Enter(string preStateName) {
		mStep = 0;
		return true;
	}

	public override bool Action () {
		mGameBox.MBallObj.StartBreak();
		GameGlobal.PlaySoundBallBreak();
		return true;
	}

	public override bool Leave () {
		return true;
	}

	public override void OnUpdate(float dt) {
		uBall ball = mGameBox.MBallObj;
		switch(mStep) {
			case 0:
			if (!ball.UpdateBreak(dt)) {
				// Step 16 has no case, so later updates do nothing after the report.
				mStep = 16;
				GameGlobal.OnGameFailed();
			}
			break;
		}
	}
}
