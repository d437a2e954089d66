/*
 * Win state: reports the win, plays its sound, releases the ball and shows the win effects, then
 * hides them on leave. Only the ball updates in between.
 */
using UnityEngine;

public class StGameBoxWin : StGameBox {
	
	public StGameBoxWin(GameBox gb) : base(gb) {
	}

	public override bool Enter(string preStateName) {
		return true;
	}

	public override bool Action() {
		GameGlobal.OnGameWin();
		GameGlobal.PlaySoundLevelComplete();
		mGameBox.OnEnterWinState();
		mGameBox.EffectWinShow();
		return true;
	}

	public override bool Leave() {
		mGameBox.EffectWinHide();
		return true;
	}

	public override void OnUpdate (float dt) {
		mGameBox.MBallObj.OnUpdate(dt);
	}
}
