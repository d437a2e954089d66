/*
 * Init state: builds the level from the player's current level and skin, runs the entry move each
 * update, and switches to idle once the move finishes.
 */
using UnityEngine;

public class StGameBoxInit : StGameBox {
	public StGameBoxInit(GameBox gb) : base(gb) {
	}

	public override bool Enter(string preStateName) {
		dPlayer player = DataManager.GetInstance().GetPlayer();
		mGameBox.InitGame(player.GetCurLevel(), SkinManager.GetInstance().GetCurrentSkinKey());
		return true;
	}

	public override bool Action() {
		return true;
	}

	public override bool Leave() {
		return true;
	}

	public override void OnUpdate (float dt) {
		if (mGameBox.EnterAnimUpdate(dt) == false) {
			mStMachine.EnterState(SmGameBox.IDLE);
		}
	}
}
