/*
 * Builds the whole scene in code before the first frame: a camera with one music and two sound
 * sources and placeholder clips, a UI canvas whose views object registers one prefab per screen,
 * and the GameGlobal, GameRoot and platform listener objects. Each screen and the game box is made
 * as a prefab through EngineHost.NewPrefab. The private serialized fields of their scripts are
 * then wired by Set, by reflection, to the very child objects created for them. Child names
 * matter, because Program's FindButton and the scripts' own Find calls look objects up by name.
 * Build fills the public static fields that Program reads afterwards, so they stay null until
 * Build has run.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene and its prefab assets in code, as blank placeholders holding exactly
/// the children and components that the scripts look up or that their serialized fields name.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Set by Build and read by Program for taps, button search and the screen printout.
	/// </summary>
	public static GameObject Canvas, Views, TouchPanel, GameRoot;
	public static AudioSource Music;
	/// <summary>
	/// Handed to MainCameraLogic in this order; Program prints Sounds[0] and Sounds[1] on the
	/// sounds line.
	/// </summary>
	public static AudioSource[] Sounds;
	public static Camera MainCamera;

	/// <summary>
	/// One AudioClip per name, handed to MainCameraLogic in this order.
	/// </summary>
	static readonly string[] CLIPS = {
		"music_BGM", "sound_ball_break", "sound_hoop_break00", "sound_hoop_break01", "sound_hoop_break02",
		"sound_hoop_break03", "sound_hoop_break04", "sound_level_complete",
	};

	/// <summary>
	/// Scene objects in the order the game's Start calls need: camera, UI, GameGlobal, GameRoot
	/// and the platform message listener.
	/// </summary>
	public static void Build()
	{
		var camera = new GameObject("Main Camera", typeof(Camera));
		MainCamera = camera.GetComponent<Camera>();
		// The audio sources are plain children of the camera (ui false), so they get ordinary
		// Transforms, not RectTransforms.
		Music = Node(camera, "music", false, typeof(AudioSource)).GetComponent<AudioSource>();
		Sounds = new AudioSource[] {
			Node(camera, "sound0", false, typeof(AudioSource)).GetComponent<AudioSource>(),
			Node(camera, "sound1", false, typeof(AudioSource)).GetComponent<AudioSource>(),
		};
		var clips = new AudioClip[CLIPS.Length];
		for (int i = 0; i < clips.Length; i++)
		{
			// A clip holds only a name and a length: "music_BGM" starts with "music" and gets 60
			// seconds, and every sound gets 1 second.
			clips[i] = new AudioClip { name = CLIPS[i], length = CLIPS[i].StartsWith("music") ? 60f : 1f };
		}
		// MainCameraLogic's fields are assigned directly, while the other scripts' fields go
		// through Set.
		var logic = camera.AddComponent<MainCameraLogic>();
		logic.mMainCamera = MainCamera;
		logic.mMusicAudioSource = Music;
		logic.mSoundAudioSources = Sounds;
		logic.mAudioClips = clips;

		Canvas = new GameObject("Canvas", typeof(RectTransform));
		// Program's Tap sends a pointer-down to the UITouchEvent on this panel when no open popup
		// catches the tap.
		TouchPanel = Node(Canvas, "touch_panel", true, typeof(Image), typeof(UITouchEvent));
		Views = Node(Canvas, "views", true);
		// Every prefab builder below runs here, once. The field names keep their exact spelling
		// ("mMainMenuPreafb", "mRewardsPreab"), because Set fails on a name that no class in the
		// hierarchy declares.
		Set(Views.AddComponent<UIGameObjectRegister>(),
			"mWinPrefab", WinView(), "mFailedPrefab", FailedView(), "mMainMenuPreafb", MainMenu(),
			"mSkinPrefab", SkinView(), "mRewardsPreab", RewardsView(), "mUnLockViewPreab", UnLockView(),
			"mGameViewPrefab", GameView(), "mGuideViewPrefab", GuideView(), "mTipsViewPrefab", TipsView());
		// UIRoot.mMainMenu is given the views container, not the main-menu prefab.
		Canvas.AddComponent<UIRoot>().mMainMenu = Views;
		var fps = Node(Canvas, "fps", true, typeof(Text));
		// The fps label starts inactive before UIDebug receives it.
		fps.SetActive(false);
		Canvas.AddComponent<UIDebug>().mFpsShower = fps;

		new GameObject("GameGlobal", typeof(GameGlobal));
		GameRoot = new GameObject("GameRoot");
		// GameRoot receives the game box only as a prefab; Program later reads GameRoot.mGameBox
		// for the game line of the printout.
		GameRoot.AddComponent<GameRoot>().mPrefebGameBox = GameBoxPrefab();
		// The name comes from PlatformMessageListener.OBJ_NAME so it is written in one place;
		// messages queued through UnityPlayer.UnitySendMessage address their target by object
		// name.
		new GameObject(PlatformMessageListener.OBJ_NAME, typeof(PlatformMessageListener));
	}

	//------------------------------------------------------------------ helpers
	static GameObject Node(GameObject parent, string name, bool ui, params Type[] components)
	{
		// With ui true the object is created with a RectTransform, and the extra components are
		// added afterwards in the order given. SetParent with false keeps the local values as they
		// were created.
		var go = new GameObject(name, ui ? new Type[] { typeof(RectTransform) } : new Type[0]);
		go.transform.SetParent(parent.transform, false);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	/// <summary>
	/// Always a UI node holding exactly one component of type T.
	/// </summary>
	static T Ui<T>(GameObject parent, string name) where T : Component
	{
		return Node(parent, name, true, typeof(T)).GetComponent<T>();
	}

	static Text Label(GameObject parent, string name) { return Ui<Text>(parent, name); }

	static Button Btn(GameObject parent, string name, UnityAction onClick)
	{
		var b = Ui<Button>(parent, name);
		// With a null onClick the button gets no listener here, but FindButton can still find it
		// by name.
		if (onClick != null) b.onClick.AddPersistentListener(onClick);
		return b;
	}

	static RectTransform Rect(GameObject parent, string name, float w, float h)
	{
		// Always adds an Image. A nonzero sizeDelta shows up in PrintTree, for example "size 0x40"
		// for the progress bar; a 0x0 rect prints no size.
		var r = (RectTransform)Node(parent, name, true, typeof(Image)).transform;
		r.sizeDelta = new Vector2(w, h);
		return r;
	}

	/// <summary>
	/// Sets serialized fields by name, private ones included, as the editor does.
	/// </summary>
	static void Set(object target, params object[] pairs)
	{
		// pairs alternate name and value (pairs[0] is a name, pairs[1] its value, and so on), so
		// an odd count runs past the array on the last name.
		for (int i = 0; i < pairs.Length; i += 2)
		{
			FieldInfo f = null;
			// Walks up the base types, because GetField does not return private fields declared in
			// a base class. If no type declares the name, t becomes null after object and the next
			// GetField call throws.
			for (Type t = target.GetType(); f == null; t = t.BaseType)
			{
				f = t.GetField((string)pairs[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			f.SetValue(target, pairs[i + 1]);
		}
	}

	static GameObject Prefab(string name, params Type[] components)
	{
		return EngineHost.NewPrefab(name, components);
	}

	//------------------------------------------------------------------ the game box
	static GameObject GameBoxPrefab()
	{
		// The root's GameBox component exists from creation, so Set below can wire it right away.
		var root = Prefab("GameBox", typeof(GameBox));
		var hoops = Node(root, "hoops", false);
		var bottom = Node(root, "hoop_bottom", false);
		var ball = Node(root, "ball_root", false);
		var debug = Node(root, "debug", false);
		// The debug node gets three empty children named start, mid and end.
		foreach (string n in new string[] { "start", "mid", "end" }) Node(debug, n, false);
		var cylinder = Node(root, "cylinder", false, typeof(MeshRenderer));

		// HoopItem and HoopFull are separate prefab assets with their renderer child (HoopFull
		// nests yuanpan under an Animator node), and GameBox receives them only as references.
		var item = Prefab("HoopItem");
		Node(item, "platform_element00", false, typeof(MeshRenderer));
		var full = Prefab("HoopFull");
		Node(Node(full, "hoop_full", false, typeof(Animator)), "yuanpan", false, typeof(SkinnedMeshRenderer));

		// Transform fields get .transform, renderer fields get the component, and prefab fields
		// get the prefab root.
		Set(root.GetComponent<GameBox>(),
			"mRootTrans", root.transform, "mRootBall", ball.transform, "mRootHoops", hoops.transform,
			"mHoopBottom", bottom.transform, "mBreakDebugNode", debug.transform,
			"mCylinderBody", cylinder.GetComponent<MeshRenderer>(),
			"mPfbHoopRoot", Prefab("HoopRoot"), "mPfbHoopItem", item, "mPfbHoopFull", full,
			"mPfbHoopBottom", Prefab("HoopBottom", typeof(MeshRenderer)), "mPfbBallRoot", Prefab("BallRoot"),
			"mPfbEffectBallSplash", Prefab("ball_splash", typeof(ParticleSystem)),
			"mPfbEffectBallStamp", Prefab("ball_stamp", typeof(Animator)),
			"mPfbEffectBallShield", Prefab("ball_shield", typeof(Animator)),
			"mPfbEffectGameWin00", Prefab("game_win_00", typeof(ParticleSystem)),
			"mPfbEffectGameWin01", Prefab("game_win_01", typeof(ParticleSystem)));
		return root;
	}

	//------------------------------------------------------------------ UI views
	static GameObject MainMenu()
	{
		var root = Prefab("UIMainMenu", typeof(RectTransform), typeof(UIMainMenu));
		var best = Node(root, "best", true);
		var top = Node(root, "top_menu", true, typeof(UITopMenu));
		var menu = top.GetComponent<UITopMenu>();
		// The setting, skin, gift, ads, sound, music and vibration buttons get no listener here;
		// only setting_exit is wired below.
		var setting = Btn(top, "setting", null);
		var bar = Node(top, "menu_bar", true, typeof(UISettingExpandAnimation));
		var bg = Rect(bar, "bar_bg", 200, 180);
		var hor = Rect(bar, "horizontal", 830, 150).gameObject;
		var ver = Rect(bar, "vertical", 150, 150).gameObject;
		// mBgImageView gets the bar_bg RectTransform (200x180), and the two lists get the
		// transforms of the 830x150 horizontal rect and the 150x150 vertical rect.
		Set(bar.GetComponent<UISettingExpandAnimation>(), "mBgImageView", bg,
			"mHorizontalList", hor.transform, "mVerticalList", ver.transform);
		var skin = Btn(hor, "skin", null);
		var gift = Btn(hor, "gift", null);
		var sound = Btn(ver, "sound", null);
		var music = Btn(ver, "music", null);
		var vibration = Btn(ver, "vibration", null);
		Btn(ver, "setting_exit", menu.OnBtnSettingExitClieck);
		// The red dots, countdown label and on/off objects are children of their buttons, so
		// PrintTree prints them nested under those buttons.
		Set(menu, "mBtnSetting", setting, "mBtnSkin", skin, "mSkinRedDot", Node(skin.gameObject, "skin_red_dot", true),
			"mBtnADS", Btn(hor, "ads", null), "mBtnGift", gift, "mGiftRedDot", Node(gift.gameObject, "gift_red_dot", true),
			"mGiftCountDownLabel", Label(gift.gameObject, "gift_countdown"),
			"mBtnSound", sound, "mBtnMusic", music, "mBtnVibration", vibration,
			"mSoundOnObject", Node(sound.gameObject, "sound_on", true), "mSoundOffObject", Node(sound.gameObject, "sound_off", true),
			"mMusciOnObject", Node(music.gameObject, "music_on", true), "mMusicOffObject", Node(music.gameObject, "music_off", true),
			"mVibrationImgOn", Node(vibration.gameObject, "vibration_on", true),
			"mVibrationImgOff", Node(vibration.gameObject, "vibration_off", true),
			"mMenuBar", bar.GetComponent<UISettingExpandAnimation>());
		// The continue label is the Text object named "start", not a button.
		Set(root.GetComponent<UIMainMenu>(), "mBestScoreTitle", Label(best, "best_title"), "mBestScore", Label(best, "best_score"),
			"mContinue", Label(root, "start"), "mTopMenu", menu);
		return root;
	}

	static GameObject GameView()
	{
		var root = Prefab("UIGameView", typeof(RectTransform), typeof(Image), typeof(UIGameView));
		// The shield button calls UIGameView.ClickSafeBtn; its label is a child, so "click" can
		// match the label text or "shield".
		var shield = Btn(root, "shield", root.GetComponent<UIGameView>().ClickSafeBtn);
		Label(shield.gameObject, "shield_label");
		var progress = Node(root, "progress", true, typeof(Animator), typeof(UIGameProgress));
		// The bar starts 0 wide and 40 high, and mProgressMax is set to 600 as a float.
		Set(progress.GetComponent<UIGameProgress>(), "mProgressBg", Ui<Image>(progress, "bar_bg"),
			"mProgressBar", Rect(progress, "bar", 0, 40).GetComponent<Image>(), "mProgressMax", 600f,
			"mTipsLable", Label(progress, "progress_tips"), "mAnimator", progress.GetComponent<Animator>(),
			"mMinLevel", Label(progress, "level_cur"), "mNextLevel", Label(progress, "level_next"));
		var scores = Node(root, "scores", true);
		var add = Node(scores, "add_score", true, typeof(Text), typeof(Animator));
		// add_score starts inactive, so PrintTree leaves it out until it is activated; hit_tips
		// stays active.
		add.SetActive(false);
		var hit = Node(root, "hit_tips", true, typeof(Text), typeof(Animator));
		Set(root.GetComponent<UIGameView>(), "mShieldBtn", shield, "mShieldTips", Label(root, "shield_tips"),
			"mProgress", progress.GetComponent<UIGameProgress>(), "mTotalScore", Label(root, "score"),
			"mAddScore", add.GetComponent<Text>(), "mHitTips", hit.GetComponent<Text>());
		return root;
	}

	static GameObject GuideView()
	{
		// Only a guide_tips label; no fields are set on UIGuideView.
		var root = Prefab("UIGuideView", typeof(RectTransform), typeof(UIGuideView));
		Label(root, "guide_tips");
		return root;
	}

	static GameObject WinView()
	{
		var root = Prefab("UIWinView", typeof(RectTransform), typeof(Button), typeof(UIWinView));
		var view = root.GetComponent<UIWinView>();
		// The root itself is a Button. When this popup is topmost, Program's Tap presses it, which
		// calls UIWinView.OnClick.
		root.GetComponent<Button>().onClick.AddPersistentListener(view.OnClick);
		Set(view, "mLevel", Label(root, "level"), "mBestLabel", Label(root, "best"), "mContinueLabel", Label(root, "continue"));
		return root;
	}

	static GameObject FailedView()
	{
		var root = Prefab("UIFailedView", typeof(RectTransform), typeof(Button), typeof(UIFailedView));
		var view = root.GetComponent<UIFailedView>();
		// A tap on an open failed view presses the root Button and calls OnClickReStart. Only
		// "click relive" reaches OnClickRelive on the nested button.
		root.GetComponent<Button>().onClick.AddPersistentListener(view.OnClickReStart);
		var relive = Btn(root, "relive", view.OnClickRelive).gameObject;
		Set(view, "mReliveText", Label(relive, "relive_label"), "mAdIcon", Node(relive, "ad_icon", true),
			"mIcon", Node(relive, "icon", true), "mContinueText", Label(root, "continue"), "mWaitImage", Ui<Image>(root, "wait"));
		return root;
	}

	static GameObject SkinItem()
	{
		var root = Prefab("skin_item", typeof(RectTransform), typeof(Button), typeof(UISkinItem));
		// This prefab becomes UISkinView.mSkinItemPrefab. Its root Button calls
		// UISkinItem.OnClick.
		root.GetComponent<Button>().onClick.AddPersistentListener(root.GetComponent<UISkinItem>().OnClick);
		FillSkinItem(root);
		return root;
	}

	/// <summary>
	/// The popups show a skin item for display only, with no Button.
	/// </summary>
	static UISkinItem ShownSkinItem(GameObject parent)
	{
		// A plain child node, not a prefab, with no Button.
		var go = Node(parent, "skin_item", true, typeof(UISkinItem));
		FillSkinItem(go);
		return go.GetComponent<UISkinItem>();
	}

	static void FillSkinItem(GameObject go)
	{
		Set(go.GetComponent<UISkinItem>(), "mBgView", Ui<Image>(go, "bg"), "mIcon", Ui<Image>(go, "icon"),
			"mName", Label(go, "name"), "mSelectImg", Node(go, "selected", true).transform,
			"mLockView", Node(go, "lock", true), "mNewTipsIcon", Node(go, "new", true));
		// Found by the names just given in Set. Both start inactive, so PrintTree hides them until
		// a script activates them.
		go.transform.Find("selected").gameObject.SetActive(false);
		go.transform.Find("new").gameObject.SetActive(false);
	}

	static GameObject SkinView()
	{
		var root = Prefab("UISkinView", typeof(RectTransform), typeof(UISkinView));
		var view = root.GetComponent<UISkinView>();
		// The content rect is 800 wide and 0 high and lays out 200x200 grid cells.
		var content = Rect(root, "content", 800, 0);
		content.gameObject.AddComponent<GridLayoutGroup>().cellSize = new Vector2(200, 200);
		// UISkinView has no root Button, so a tap on it while it is topmost presses nothing;
		// Program's Tap returns without reaching the touch panel. Leaving it needs "click
		// skin_exit".
		var ad = Btn(root, "skin_ad", view.OnClickAd);
		Set(view, "mTitle", Label(root, "title"), "mPreview", Ui<Image>(root, "preview"),
			"mBallShowEffect", Node(root, "ball_effect", true), "mTarget", Label(root, "target"),
			"mContent", content, "mSkinItemPrefab", SkinItem(), "mAdBtn", ad,
			"mAdText", Label(Node(ad.gameObject, "ad_try", true), "ad_try_label"));
		Btn(root, "skin_exit", view.OnClickExit);
		return root;
	}

	static GameObject RewardsView()
	{
		var root = Prefab("UIRewardsView", typeof(RectTransform), typeof(UIRewardsView));
		var view = root.GetComponent<UIRewardsView>();
		// The rewards_ok button calls view.OnClick, and its Text child, named "label", is
		// mBtnLabel.
		Set(view, "mItem", ShownSkinItem(root), "mTarget", Label(root, "target"),
			"mBtnLabel", Label(Btn(root, "rewards_ok", view.OnClick).gameObject, "label"));
		return root;
	}

	static GameObject UnLockView()
	{
		var root = Prefab("UIUnLockView", typeof(RectTransform), typeof(UIUnLockView));
		var view = root.GetComponent<UIUnLockView>();
		// unlock_receive calls OnClick and unlock_close calls OnClickClose; with no root Button, a
		// tap on this popup does nothing.
		var receive = Btn(root, "unlock_receive", view.OnClick);
		Set(view, "mItem", ShownSkinItem(root), "mTarget", Label(root, "target"), "mBtnReceive", receive,
			"mBtnLabel", Label(receive.gameObject, "label"));
		Btn(root, "unlock_close", view.OnClickClose);
		return root;
	}

	static GameObject TipsView()
	{
		var root = Prefab("UITipsView", typeof(RectTransform), typeof(UITipsView));
		var view = root.GetComponent<UITipsView>();
		// tips_ok calls OnClickClose; its Text child named "label" is mBtnText.
		Set(view, "mDesc", Label(root, "desc"), "mBtnText", Label(Btn(root, "tips_ok", view.OnClickClose).gameObject, "label"));
		return root;
	}
}
