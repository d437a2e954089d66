/*
 * Runs one level of a ring-breaking game. It builds a stack of pooled rotating rings and a ball,
 * then drives play through an SmGameBox whose states call back into its public methods. Update
 * ticks the state machine, then animates rings already broken, then keeps the bottom piece one
 * spacing past the farthest ring. A tap in idle enters the shoot state, which drops the ball and
 * asks GetBreakAbleHoopCount, then breaks that many rings through DoBreakHoops, fails, or wins.
 * Rings and effects come from and return to UnitManager pools, and colour materials are shared per
 * colour index within a level.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameBox : MonoBehaviour {
	[SerializeField]private Transform mRootTrans;
	[SerializeField]public GameObject mPfbHoopFull;
	[SerializeField]public GameObject mPfbHoopBottom;
	[SerializeField]public GameObject mPfbHoopRoot;
	[SerializeField]public GameObject mPfbHoopItem;
	[SerializeField]public GameObject mPfbBallRoot;
	[SerializeField]public GameObject mPfbEffectBallSplash;
	[SerializeField]public GameObject mPfbEffectBallStamp;
	[SerializeField]public GameObject mPfbEffectBallShield;
	[SerializeField]public GameObject mPfbEffectGameWin00;
	[SerializeField]public GameObject mPfbEffectGameWin01;
	[SerializeField]public Transform mRootBall;
	[SerializeField]private uBall mBallObj;
	public uBall MBallObj { get { return mBallObj; } set { mBallObj = value; } }
	[SerializeField]public Transform mRootHoops;
	[SerializeField]public Transform mHoopBottom;
	[SerializeField]public Transform mBreakDebugNode;
	[SerializeField]public MeshRenderer mCylinderBody;
	/// <summary>
	/// Unbroken rings. Index 0 is the farthest ring, and the last index is the ring at
	/// HOOP_START_POS_Y, which breaks first.
	/// </summary>
	private List<uHoop> mHoopList;
	/// <summary>
	/// Rings still playing their break animation; each goes back to the pool once its UpdateBreak
	/// returns false.
	/// </summary>
	private List<uHoop> mBrokenHoopList;
	private Transform mBottomHoopTrans;

	private UnitManager mUMgr;
	private AudioManager mAMgr;
	private GameSdk.SdkHelperFacebookAppEvents mAppEvent;
	private dPlayer mPlayer;

	private uEffectParticle mEffectWin00 = null;
	private uEffectParticle mEffectWin01 = null;

//---------------------------
// actions
	private SmGameBox mSm;
//--------------------------
// level info
	private int mLevel;
	private CfgDataLevel mLevelCfg;
	/// <summary>
	/// Skin key of the current ball, or -1 when no ball exists, so the next CreateBall always
	/// builds one.
	/// </summary>
	private int mBallKey;
	private bool mIsGuideLevel;
	private GameConst.GUIDE_ST mGuideState;
	/// <summary>
	/// Rings turn only while this is set; the guide level clears it until the first tap.
	/// </summary>
	private bool mNeedRotateHoops;

	private int mScore;
	private int mTotalCount;
	/// <summary>
	/// Rings broken so far this level. mTotalCount includes the half ring, and progress is
	/// mBreakCount / mTotalCount.
	/// </summary>
	private int mBreakCount;
	private int mBreakStartIndex;
	private int mBreakEndIndex;
	private float mProgress;
	/// <summary>
	/// Farthest ring at creation (mHoopList[0]). It anchors the bottom piece and gates the win
	/// check, and is null after a win.
	/// </summary>
	private uHoop mLastHoop;
	/// <summary>
	/// Shield charges; while above zero, a shot with nothing breakable still breaks one ring.
	/// </summary>
	private int mShieldCount;
//---------------------
// colors
	private CfgDataColor mColorCfg;
	private Color[] mColors;
	/// <summary>
	/// One material per colour index for the current level, filled lazily by SetHoopItemColor.
	/// </summary>
	private Material[] mMaterials;
	private Material mMaterialHoopFull;

	private float mEnterAnimTime;
	private float mEnterAnimYStart;
	private float mEnterAnimYEnd;
	private float mEnterAnimYSpeed;
	private int mStampCount;

	void Awake() {
		// The -1 values make the first InitGame refresh colours and make CreateBall always build a
		// ball.
		mLevel = -1;
		mBallKey = -1;

		mRootTrans = gameObject.transform;
		mRootTrans.localPosition = GameConst.GAME_BOX_DEFAULT_POS ;
		mRootBall.localPosition = new Vector3(0f, -0.8f, 0f);

		mHoopList = new List<uHoop>();
		mBrokenHoopList = new List<uHoop>();
		// The bottom piece is built once and kept; only its position changes each frame.
		mBottomHoopTrans = GameObject.Instantiate(mPfbHoopBottom).transform;
		mBottomHoopTrans.parent = mHoopBottom;
		mBottomHoopTrans.localPosition = Vector3.zero;

		mUMgr = UnitManager.GetInstance();
		mAMgr = AudioManager.GetInstance();
		mAppEvent = GameSdk.SdkHelperFacebookAppEvents.GetInstance();

		// The state machine is made here, before Start, because Start's RestartGame enters its
		// INIT state.
		mSm = new SmGameBox("GameBoxSm", this);
		mBreakStartIndex = -1;
		mBreakEndIndex = -1;
	}

	void Start () {
		// Prefabs and effect names must be registered with UnitManager before RestartGame, since
		// InitGame, reached from RestartGame through the INIT state, pops rings from it.
		mUMgr.SetHoopPrefabs(mRootHoops, mPfbHoopRoot, mPfbHoopItem, mPfbHoopFull);
		mUMgr.SetEffectRoot(mRootTrans);
		mUMgr.AddEffectPrefab(GameConst.EFFECT_NAME_BALL_SPLASH, mPfbEffectBallSplash, UnitManager.U_EFFECT_TYPE.PARTICLE);
		mUMgr.AddEffectPrefab(GameConst.EFFECT_NAME_BALL_STAMP, mPfbEffectBallStamp, UnitManager.U_EFFECT_TYPE.ANIMATOR);
		mUMgr.AddEffectPrefab(GameConst.EFFECT_NAME_BALL_SHIELD, mPfbEffectBallShield, UnitManager.U_EFFECT_TYPE.ANIMATOR);
		mUMgr.AddEffectPrefab(GameConst.EFFECT_NAME_GAME_WIN_00, mPfbEffectGameWin00, UnitManager.U_EFFECT_TYPE.PARTICLE);
		mUMgr.AddEffectPrefab(GameConst.EFFECT_NAME_GAME_WIN_01, mPfbEffectGameWin01, UnitManager.U_EFFECT_TYPE.PARTICLE);

		MakeDebugObject();

		GameGlobal.SetGameBox(this);

		RestartGame();
	}

	/// <summary>
	/// Shows the break debug marker lines only when GameConst.HOOP_BREAK_DEBUG_LINE is set;
	/// otherwise the node is hidden.
	/// </summary>
	private void MakeDebugObject() {
		if (GameConst.HOOP_BREAK_DEBUG_LINE) {
			mBreakDebugNode.gameObject.SetActive(true);
			var dbgStart = mBreakDebugNode.Find("start");
			var dbgEnd = mBreakDebugNode.Find("end");
			var dbgMid = mBreakDebugNode.Find("mid");
			float degStart = 78f;
			float degEnd = 102f;
			float degMid = 90f;
			dbgStart.localRotation = Quaternion.Euler(0.0f, degStart, 0.0f);
			dbgEnd.localRotation = Quaternion.Euler(0.0f, degEnd, 0.0f);
			dbgMid.localRotation = Quaternion.Euler(0.0f, degMid, 0.0f);
		}
		else {
			mBreakDebugNode.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// State logic runs first. The broken-ring animation runs next and may trigger the win. The
	/// bottom piece runs last so it follows mLastHoop's new position.
	/// </summary>
	void Update() {
		float dt = Time.deltaTime;
		mSm.OnUpdate(dt);

		UpdateBrokenHoops(dt);
		UpdateBottomHoop(dt);
	}

	/// <summary>
	/// Called from StGameBoxIdle.OnUpdate, so rings turn only while the game is idle.
	/// </summary>
	public void UpdateHoopRotate(float dt) {
		if (mNeedRotateHoops) {
			foreach (uHoop hoop in mHoopList) {
				hoop.UpdateRotate(dt);
			}
		}
	}

	void OnDestroy() {
		mSm.OnDestroy();
		mSm = null;
	}

	//-------------------------------------------
	// the PUBLIC Control-Lines
	// used by outer code
	//-------------------------------------------
	public void RestartGame () {
		// After a win, the score, shield and current objects carry into the next level. After a
		// loss, score and shield reset, and the ball and all rings are returned before the level
		// is rebuilt.
		mPlayer = DataManager.GetInstance().GetPlayer();
		if (mPlayer.lastLevelIsWin == false) {
			mScore = 0;
			ShieldDisable();
			mPlayer.OnGameRestart();
			ClearGameObjects();
		}
		StartGame();
	}

	private void StartGame() {
		mSm.EnterState(SmGameBox.INIT);
	}

	public bool InitGame(int level, int ballKey) {
		//debug code
		if (GameConst.DEBUG_LEVEL_MIN > 0 && GameConst.DEBUG_LEVEL_MAX > 0) {
			level = Random.Range(GameConst.DEBUG_LEVEL_MIN, GameConst.DEBUG_LEVEL_MAX + 1);
			Debug.LogWarningFormat("Delete this code:level={0}", level);
		}
		if (GameConst.DEBUG_BALL_SKIN_MIN >= 1 && GameConst.DEBUG_BALL_SKIN_MAX >= 1) {
			ballKey = Random.Range(GameConst.DEBUG_BALL_SKIN_MIN, GameConst.DEBUG_BALL_SKIN_MAX + 1);
		}

		// The guide level starts with still rings and reports its first guide step.
		if (level == GameConst.GUIDE_LEVEL) {
			mIsGuideLevel = true;
			mGuideState = GameConst.GUIDE_ST.START;
			RefreshGuide();
			mNeedRotateHoops = false;
		}
		else {
			mIsGuideLevel = false;
			mNeedRotateHoops = true;
		}

		// Colours refresh for a new level but stay the same when the same level is replayed,
		// because mLevel still holds it.
		if (mIsGuideLevel) {
			mColorCfg = GameGlobal.RefreshColorCfg(GameConst.GUIDE_LEVEL_COLOR_ID);
		}
		else if (mLevel != level) {
			mColorCfg = GameGlobal.RefreshColorCfg(-1);
		}

		mLevelCfg = CfgDataLevel.GetData(level);
		// An unknown level returns false before mLevel or the ball and rings change.
		if (mLevelCfg == null) {
			return false;
		}
		mLevel = level;
		mBreakCount = 0;
		mStampCount = 0;
		mProgress = 0f;

		// The cylinder reads the mColorCfg set above. CreateHoops must run before EnterAnimInit,
		// which sizes the drop from mHoopList.Count.
		RefreshCylinder();
		CreateBall(ballKey);
		BallReset();

		CreateHoops();

		EnterAnimInit();

		if (GameConst.DEBUG_BALL_SHIELD_OPENED) {
			ShieldEnable();
		}
		return true;
	}

	/// <summary>
	/// Counts the rings plus one. At or above GAME_BOX_ENTER_ANIM_LIMIT_COUNT, the box starts
	/// hoopCount spacings away from its rest Y and waits GAME_BOX_ENTER_ANIM_FREEZE_TIME before
	/// moving. Below that count, it starts at rest with no wait.
	/// </summary>
	private void EnterAnimInit() {
		mEnterAnimYEnd = GameConst.GAME_BOX_DEFAULT_POS.y;
		int hoopCount = mHoopList.Count + 1;
		if (hoopCount >= GameConst.GAME_BOX_ENTER_ANIM_LIMIT_COUNT) {
			mEnterAnimTime = GameConst.GAME_BOX_ENTER_ANIM_FREEZE_TIME;
			mEnterAnimYStart = mEnterAnimYEnd - hoopCount * GameConst.HOOP_Y_SPACE;
		}
		else {
			mEnterAnimTime = 0.0f;
			mEnterAnimYStart = mEnterAnimYEnd;
		}
		mEnterAnimYSpeed = GameConst.GAME_BOX_ENTER_SPEED_Y;
		Vector3 pos = mRootTrans.localPosition;
		pos.y = mEnterAnimYStart;
		mRootTrans.localPosition = pos;
	}

	/// <summary>
	/// Returns true while the entry move is still running. Nothing moves during the wait. On the
	/// frame the wait ends, only the overshoot is used: with 0.1 left and dt 0.3, the box moves for
	/// 0.2.
	/// </summary>
	public bool EnterAnimUpdate(float dt) {
		bool downStage = true;
		float fallDt = dt;
		bool needFall = true;
		if (mEnterAnimTime > 0.0f) {
			mEnterAnimTime -= dt;
			if (mEnterAnimTime <= 0.0f) {
				fallDt = -mEnterAnimTime;
			}
			else {
				needFall = false;
			}
		}
		if (!needFall) {
			return downStage;
		}
		Vector3 pos = mRootTrans.localPosition;
		float y = pos.y + mEnterAnimYSpeed * fallDt;
		// Snaps to the rest Y and reports done as soon as the new y is at or below it.
		if (y <= mEnterAnimYEnd) {
			y = mEnterAnimYEnd;
			downStage = false;
		}
		pos.y = y;
		mRootTrans.localPosition = pos;
		return downStage;
	}

	// for others
	public void ClearGameObjects() {
		ClearBall();
		ClearAllHoops();
	}

	// broken hoops
	private void UpdateBrokenHoops(float dt) {		
		uHoop hoop;
		int cnt = mBrokenHoopList.Count;
		if (cnt <= 0) {
			return;
		}
		for(var i = cnt-1; i >= 0; i--) {
			if (mBrokenHoopList[i].UpdateBreak(dt) == false) {
				hoop = mBrokenHoopList[i];
				hoop.Hide();
				mUMgr.HoopPush(hoop);
				mBrokenHoopList.RemoveAt(i);
			}
		}

		if (CheckWinConditions() == true && !mSm.IsState(SmGameBox.WIN)) {
			DoGameWin();
		}
	}

	// update bottom hoop
	private void UpdateBottomHoop(float dt) {
		// The bottom piece sits one HOOP_Y_SPACE beyond the farthest ring; with no mLastHoop it
		// returns to HOOP_START_POS_Y.
		if (mLastHoop != null) {
			Vector3 vec = mLastHoop.GetLocalPosition();
			mHoopBottom.localPosition = new Vector3(vec.x, vec.y + GameConst.HOOP_Y_SPACE, vec.z);
		}
		else {
				Vector3 vec = mHoopBottom.localPosition;
				mHoopBottom.localPosition = new Vector3(vec.x, GameConst.HOOP_START_POS_Y, vec.z);
		}
	}

	// the Hoops 
	private void CreateHoops() {
		float yPos, speed;
		uHoop hoop;

		int hoopCount;
		bool hasHalfHoop;
		float[] speedList;
		bool[][] flagList;

		if (mIsGuideLevel) {
			hoopCount = GameConst.GUIDE_LEVEL_HOOP_COUNT;
			hasHalfHoop = false;
			speedList = GameGlobal.CalcHoopAngleSpeedList(hoopCount, GameConst.GUIDE_LEVEL_ANGLE_SPEED, GameConst.GUIDE_LEVEL_ANGLE_SPEED, hasHalfHoop);
			flagList = GameGlobal.CalcGuideLevelHoopFlagList(hoopCount);
		}
		else {
			hoopCount = mLevelCfg.hoopCount;
			hasHalfHoop = true;
			speedList = GameGlobal.CalcHoopAngleSpeedList(hoopCount, mLevelCfg.angleSpeedMin, mLevelCfg.angleSpeedMax, hasHalfHoop);
			flagList = GameGlobal.CalcHoopFlagList(hoopCount, mLevelCfg.breakCntMin, mLevelCfg.breakCntMax, hasHalfHoop);
		}

		mColors = GameGlobal.CalcHoopColors();
		// Materials start empty each level and are filled on first use by SetHoopItemColor and
		// SetHoopFullColor.
		mMaterials = new Material[GameConst.COLOR_IDX_COUNT];
		mMaterialHoopFull = null;
		int ringCount = hoopCount + (hasHalfHoop ? 1 : 0);
		for (int i = 0; i < ringCount; i++) {
			hoop = mUMgr.HoopPop();
			
			hoop.Show();

			hoop.Reset();
			if (mIsGuideLevel) {
				// Guide rotations are read starting from the ring nearest HOOP_START_POS_Y: with
				// hoopCount 4, i = 3 gives k = 0. Past GUIDE_LEVEL_ROTATIONS_MAX_IDX, the last
				// table entry is reused.
				int k = hoopCount - i - 1;
				if (k <= GameConst.GUIDE_LEVEL_ROTATIONS_MAX_IDX) {
					hoop.ResetRotation(GameConst.GUIDE_LEVEL_ROTATIONS[k]);
				}
				else {
					hoop.ResetRotation(GameConst.GUIDE_LEVEL_ROTATIONS[GameConst.GUIDE_LEVEL_ROTATIONS_MAX_IDX]);
				}
			}

			hoop.SetItemsFlagAndColor(this, flagList[i]);
			mHoopList.Add(hoop);
			// Rings are spaced 0.2 apart downward from -0.8; with ringCount = 3, i = 0 sits at -1.2
			// and i = 2 at -0.8.
			yPos = ringCount - (i + 1);
			yPos = GameConst.HOOP_START_POS_Y + yPos * GameConst.HOOP_Y_SPACE;
			hoop.SetLocalPositionY(yPos);
			speed = speedList[i];
			// Normal rings reverse direction when Tools.RateTest100(50) passes; guide rings keep
			// the listed speed.
			if(!mIsGuideLevel && Tools.RateTest100(50)) {
				speed *= -1;
			}
			hoop.SetAngleSpeed(speed);
		}
		// mTotalCount fixes the denominator of progress for the whole level.
		mLastHoop = mHoopList[0];
		mTotalCount = mHoopList.Count;
	}

	/// <summary>
	/// The first renderer seen for a colour index supplies the material, which is tinted and
	/// cached. Every later item of that index shares it, so changing its tint affects them all.
	/// </summary>
	public void SetHoopItemColor(MeshRenderer itemMR, int colIdx) {
		if (mMaterials[colIdx] == null) {
			mMaterials[colIdx] = itemMR.material;
			mMaterials[colIdx].color = mColors[colIdx];
		}
		itemMR.material = mMaterials[colIdx];
	}

	/// <summary>
	/// Same caching for full rings, tinted with the COLOR_IDX_UNBREAKABLE colour.
	/// </summary>
	public void SetHoopFullColor(SkinnedMeshRenderer hoopMR) {
		if (mMaterialHoopFull == null) {
			mMaterialHoopFull = hoopMR.material;
			mMaterialHoopFull.color = mColors[GameConst.COLOR_IDX_UNBREAKABLE];
		}
		hoopMR.material = mMaterialHoopFull;
	}
	
	/// <summary>
	/// Returns both unbroken and mid-break rings to the pool, so nothing from the old level stays
	/// visible.
	/// </summary>
	private void ClearAllHoops() {
		uHoop hoop;
		int cnt = mHoopList.Count;
		if (cnt > 0) {
		   	for (int i = 0; i < cnt; i++) {
				hoop = mHoopList[i];
				hoop.Hide();
				mUMgr.HoopPush(hoop);
		 	}
		 	mHoopList.Clear();
		}
		cnt = mBrokenHoopList.Count;
		if (cnt > 0) {
			for (int i = 0; i < cnt; i++) {
				hoop = mBrokenHoopList[i];
				hoop.Hide();
				mUMgr.HoopPush(hoop);
			}
			mBrokenHoopList.Clear();
		}
	}

	// the Ball
	public void BallRebuild(int ballIndex) {
		CreateBall(ballIndex);
	}

	/// <summary>
	/// Resets mBallKey so the next CreateBall builds a ball even for the same key.
	/// </summary>
	private void ClearBall() {
		if (MBallObj != null) {
			MBallObj.Delete();
			MBallObj = null;
			mBallKey = -1;
		}
	}

	private void RefreshCylinder() {
		Material mat = mCylinderBody.material;
		mat.color = mColorCfg.clCylinder;
	}

	/// <summary>
	/// Does nothing when the key matches the current ball. An unknown key falls back to
	/// BALL_SKIN_DEFAULT_KEY, and if that is also missing the old ball is kept. A new ball picks up
	/// the current shield state.
	/// </summary>
	private void CreateBall(int ballKey) {
		if (ballKey == mBallKey) {
			return;
		}
		CfgDataSkin skinCfg = CfgDataSkin.GetData(ballKey);
		if (skinCfg == null) {
			Debug.LogErrorFormat("GameBox.CreateBall Failed:{0}", ballKey);
			ballKey = GameConst.BALL_SKIN_DEFAULT_KEY;
			skinCfg = CfgDataSkin.GetData(ballKey);
		}
		if (skinCfg == null) {
			return;
		}
		ClearBall();
		mBallKey = ballKey;
		MBallObj = new uBall(skinCfg.mPfb, mRootBall);
		RefreshBallShieldEffect();
	}

	public void BallReset() {
		mRootBall.localPosition = GameConst.BALL_VIEW_POS_BASE;
	}

	private void RefreshBallShieldEffect() {
		if (mBallObj != null) {
			if (mShieldCount > 0) {
				mBallObj.ShowShield();
			}
			else {
				mBallObj.HideShield();
			}
		}
	}

	/// <summary>
	/// Sets one charge rather than adding one, so enabling twice still gives a single saved shot.
	/// </summary>
	public void ShieldEnable() {
		mShieldCount = 1;
		RefreshBallShieldEffect();
		mAppEvent.logShieldEvent(mLevel);
	}

	public void ShieldDisable() {
		mShieldCount = 0;
		RefreshBallShieldEffect();
		GameGlobal.GameOnShieldDisabled();
	}

	public bool ShieldIsWorking() {
		return mShieldCount > 0;
	}

	// public Control Methods
	public bool GameIsIdle() {
		return (mSm.IsState(SmGameBox.IDLE));
	}

	public void ReturnToIdle() {
		mSm.EnterState(SmGameBox.IDLE);
	}

	/// <summary>
	/// Counts consecutive rings from the list end whose CheckBreakSite is true, stopping at the
	/// first that is not. Returns -1 when no rings are left, which the shoot state treats as a win.
	/// </summary>
	public int GetBreakAbleHoopCount() {
		int cnt = mHoopList.Count;
		if (cnt <= 0) {
			return -1;
		}
		int breakCount = 0;
		uHoop hoop;
		for (var i = cnt -1; i >= 0; i--) {
			hoop = mHoopList[i];
			if (hoop.CheckBreakSite()) {
				breakCount++;
			}
			else {
				break;
			}
		}
		// Guide steps START and STEP_2 break at most one ring per shot.
		if (mIsGuideLevel) {
			switch (mGuideState) {
				case GameConst.GUIDE_ST.START:
				case GameConst.GUIDE_ST.STEP_2:
				if (breakCount > 1) {
					breakCount = 1;
				}
				break;
			}
		}

		// A shot with nothing to break spends a shield charge and breaks one ring instead of
		// failing. With one charge, the count drops to 0, ShieldDisable runs, and 1 is returned.
		if (breakCount <= 0) {
			if (mShieldCount > 0) {
				mShieldCount--;
				if (mShieldCount <= 0) {
					ShieldDisable();
				}
				breakCount = 1;
			}
		}
		return breakCount;
	}

	/// <summary>
	/// A win needs no unbroken rings and either no mLastHoop or an mLastHoop that reports its break
	/// move done.
	/// </summary>
	public bool CheckWinConditions() {
		if (mHoopList.Count <= 0) {
			if ((mLastHoop == null) || (mLastHoop.CheckBreakMoveOk() == true)) {
				return true;
			}
		}
		return false;
	}

	public void DoRelive() {
		mSm.EnterState(SmGameBox.IDLE);
	}

	// Game Wining
	public void DoGameWin() {
		mAppEvent.logLevel_passEvent(mLevel);
		mSm.EnterState(SmGameBox.WIN);
	}

	public void EffectWinShow() {
		if (mEffectWin00 == null) {
			mEffectWin00 = mUMgr.EffectPop<uEffectParticle>(GameConst.EFFECT_NAME_GAME_WIN_00);
		}
		if (mEffectWin00 != null) {
			mEffectWin00.Reset(mRootTrans);
			mEffectWin00.SetLocalPosition(GameConst.BALL_EFFECT_POS_BASE);
			mEffectWin00.SetLifeTime(-1f);
			mEffectWin00.Show();
		}
		if (mEffectWin01 == null) {
			mEffectWin01 = mUMgr.EffectPop<uEffectParticle>(GameConst.EFFECT_NAME_GAME_WIN_01);
		}
		if (mEffectWin01 != null) {
			mEffectWin01.Reset(mRootTrans);
			mEffectWin01.SetLocalPosition(Vector3.zero);
			mEffectWin01.SetLifeTime(-1f);
			mEffectWin01.Show();
		}
	}

	public void EffectWinHide() {
		if (mEffectWin00 != null) {
			mEffectWin00.Hide();
		}
		if (mEffectWin01 != null) {
			mEffectWin01.Hide();
		}
	}

	// Game Failed
	public void DoGameFailed() {
		mAppEvent.logLevel_failedEvent(mLevel, mProgress);
		mSm.EnterState(SmGameBox.FAILED);
	}

	/// <summary>
	/// Breaks the last count rings, with count clamped to the list size. Every ring gets the same
	/// count * -HOOP_Y_SPACE shift and uprise speed. Only broken rings get timings and move to
	/// mBrokenHoopList; the rest get -1.
	/// </summary>
	public void DoBreakHoops(int count) {
		int cnt = mHoopList.Count;
		if (cnt < count) {
			count = cnt;
		}
		mBreakCount += count;
		mBreakEndIndex = cnt - 1;
		mBreakStartIndex = cnt - count;
		float momentTime, leftTime;
		uHoop hoop;
		float slideTimeDt = count * -GameConst.HOOP_Y_SPACE;
		float upriseTimeDt = GameConst.HOOP_UPRISE_ONE_STEP_TIME * count;
		for (var i = mBreakEndIndex; i >=0; i--) {
			hoop = mHoopList[i];
			if (i >= mBreakStartIndex) {
				// Stagger example: with 5 rings and count 2, index 4 starts at 0.01 and index 3
				// one HOOP_UPRISE_ONE_STEP_TIME later. Each broken ring lasts at least the whole
				// uprise time.
				momentTime = (GameConst.HOOP_UPRISE_ONE_STEP_TIME * (mBreakEndIndex - i)) + 0.01f;
				mBrokenHoopList.Add(hoop);
				leftTime = Mathf.Max(GameConst.HOOP_BREAK_ANIM_TIME + momentTime, upriseTimeDt);
			}
			else {
				momentTime = -1f;
				leftTime = -1f;
			}
			hoop.OnBreakStart(slideTimeDt, GameConst.HOOP_UPRISE_SPEED, momentTime, leftTime);
		}
		// Removal comes after the loop so indices stay valid while iterating.
		mHoopList.RemoveRange(mBreakStartIndex, count);
		CalcAndUpdateGameData(count);
	}

	/// <summary>
	/// Uses |= so every ring's UpdateBreak runs each frame; the result is true while any ring is
	/// still moving.
	/// </summary>
	public bool UpdateHoopShoot(float dt) {
		bool ret = false;
		for (var i = 0; i < mHoopList.Count; i++) {
			ret |= mHoopList[i].UpdateBreak(dt);
		}
		return ret;
	}

	// calc update game data
	public void CalcAndUpdateGameData(int breakCount) {
		int addScore = mLevel * breakCount * (breakCount + 1) / 2;
		mScore += addScore;
		mProgress = (float)mBreakCount / mTotalCount;
		GameGlobal.GameUpdateRuntimeData(new dGameUpdateData(mScore, addScore, breakCount, mProgress));
	}

	/// <summary>
	/// Clearing mLastHoop sends the bottom piece back to HOOP_START_POS_Y and lets
	/// CheckWinConditions pass without it.
	/// </summary>
	public void OnEnterWinState() {
		MBallObj.ReleaseBall();
		mLastHoop = null;
	}

	/// <summary>
	/// In idle, a tap shoots. The start event is logged only before the first break of a level, and
	/// on the guide level each tap advances one guide step. A tap after a win or loss restarts, and
	/// taps in other states are ignored.
	/// </summary>
	public void OnPanelClicked() {
		if (GameIsIdle()) {
			if (mBreakCount <= 0) {
				mAppEvent.logStart_gameEvent(mLevel);
			}
			mNeedRotateHoops = true;
			mSm.EnterState(SmGameBox.SHOOT);
			if (mIsGuideLevel) {
				switch(mGuideState) {
				case GameConst.GUIDE_ST.START:
					mGuideState = GameConst.GUIDE_ST.STEP_2;
					RefreshGuide();
					break;
				case GameConst.GUIDE_ST.STEP_2:
					mGuideState = GameConst.GUIDE_ST.STEP_3;
					RefreshGuide();
					break;
				case GameConst.GUIDE_ST.STEP_3:
					mGuideState = GameConst.GUIDE_ST.END;
					RefreshGuide();
					break;
				}
			}
		}
		else if (mSm.IsState(SmGameBox.WIN) || mSm.IsState(SmGameBox.FAILED)) {
			GameGlobal.GameRestart();
		}
	}

	/// <summary>
	/// Landing feedback: a splash under the ball, plus a stamp effect handed to the ring at the
	/// list end, or parented to the ball root when no rings remain. The stamp is placed at the
	/// ball's world position.
	/// </summary>
	public void OnBallDownToBottom(int idx) {
		mStampCount++;
		if (mStampCount <= 0) {
			return;
		}

		GameGlobal.Vibrate();

		uEffectParticle eff = mUMgr.EffectPop<uEffectParticle>(GameConst.EFFECT_NAME_BALL_SPLASH);
		if (eff != null) {
			eff.Reset(mRootBall);
			eff.SetLocalPositionY(-0.05f);
			eff.SetLifeTime(1f);
			eff.Show();
		}
		uEffectAnimator eff2 = mUMgr.EffectPop<uEffectAnimator>(GameConst.EFFECT_NAME_BALL_STAMP);
		if (eff2 != null) {
			if (mHoopList.Count > 0) {
				uHoop stmpHoop = mHoopList[mHoopList.Count-1];
				stmpHoop.SetStampInfo(eff2);
			}
			else {
				eff2.Reset(mRootBall);
			}
			eff2.SetPosition(mRootBall.position);
			eff2.SetLifeTime(2f);
			eff2.Show();
			eff2.PlayAnim("idle");
			eff2.PlayAnimDelay("easeout", 0.1f);
		}
	}

	private GameObject GetBallPrefab() {
		return CfgDataSkin.GetSkinPfb(mBallKey);
	}

	public bool IsGuiding () {
		return mIsGuideLevel;
	}

	public void RefreshGuide() {
		GameGlobal.GameOnGuideStep(mGuideState);
	}
}
