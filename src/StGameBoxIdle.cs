/*
 * Idle state: releases the ball, then on each update advances the ball and turns the rings while
 * waiting for a tap.
 */
using UnityEngine;

public class StGameBoxIdle : StGameBox {

	private dPlayer mPlayerObj;

	public StGameBoxIdle(GameBox gb) : base(gb) {}

	public override bool Enter (string preStateName) {
		return true;
	}

	public override bool Action () {
		mGameBox.MBallObj.ReleaseBall();
 		return true;
	}

	public override bool Leave () {
		return true;
	}

	public override void OnUpdate (float dt) {
		uBall ball = mGameBox.MBallObj;
		if (ball != null) {
			ball.OnUpdate(dt);
		}

		mGameBox.UpdateHoopRotate(dt);
	}
}
