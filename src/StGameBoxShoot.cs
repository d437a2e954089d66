/*
 * Shoot state: holds the ball and drops it to BALL_POS_Y_MIN, then resolves the shot as a win, a
 * loss or a ring break. After a break, it waits for the rings to settle before returning to idle.
 */
using UnityEngine;

public class StGameBoxShoot : StGameBox {

	private int mStep;
	private uBall mBall;
	private Transform mBallTrans;
	private float mBallYSpeed;

	public StGameBoxShoot (GameBox gb): base(gb) {}

	public override bool Enter(string preStateName) {
		mBall = mGameBox.MBallObj;
		mBallTrans = mBall.GetBallTrans();
		mBallYSpeed = GameConst.BALL_SPEED_Y_SHOOT;
		return true;
	}

	public override bool Action() {
		mStep = 0;
		mBall.HoldBall();
		// Two zero-time updates: if the ball is already at the bottom, the first moves to step 16
		// and the second resolves the shot at once.
		OnUpdate(0);
		OnUpdate(0);
		return true;
	}

	public override bool Leave() {
		return true;
	}

	public override void OnUpdate(float dt) {
		switch(mStep) {
			case 0:
			{
				float y = mBallTrans.localPosition.y;
				y -= dt * mBallYSpeed;
				if (y <= GameConst.BALL_POS_Y_MIN) {
					mStep = 16;
					y = GameConst.BALL_POS_Y_MIN;
				}
				mBall.SetLocalPositionY(y);
			}
				break;
			case 16:
			{
				// A result of -1 means no rings are left and counts as a win; 0 means nothing can
				// break and the shot fails.
				int ret = mGameBox.GetBreakAbleHoopCount();
				if (ret < 0) {
					mGameBox.DoGameWin();
				}
				else if (ret == 0) {
					mGameBox.DoGameFailed();
				}
				else {
					mGameBox.DoBreakHoops(ret);
					mStep = 32;
					GameGlobal.PlaySoundHoopBreak(ret);
					GameGlobal.Vibrate();
				}
			}
				break;
			case 32:
				if (mGameBox.UpdateHoopShoot(dt) == false) {
					mBall.ReleaseBall();
					mGameBox.ReturnToIdle();
				}
				break;
			default:
				break;
		}
	}
}
