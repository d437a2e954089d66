using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

// UnityEngine.Random wraps one shared, non-thread-safe System.Random, and GameConst.OnStart
// replaces shared static arrays, so every test class that touches them runs in this one
// (sequential) collection.
[CollectionDefinition("GameStatics")]
public class GameStaticsCollection { }

[Collection("GameStatics")]
public class HoopRulesTests
{
    // Index math (see GameGlobal.CheckHoopBreakAble): a = angle - 90, plus 720 when a < 180;
    // len = a / 10; fromIdx = floor(len - 0.7 + 0.99) + 1; toIdx = floor(len + 0.7 + 0.99);
    // every index is taken % 36.
    static bool[] Flags(params int[] set)
    {
        bool[] flags = new bool[GameConst.HOOP_ITEM_COUNT];
        foreach (int i in set) flags[i] = true;
        return flags;
    }

    [Fact]
    public void CheckHoopBreakAble_OnlySegmentsInsideTheWindowCount()
    {
        // 145: a = 55 + 720 = 775, len 77.5, from floor(77.79)+1 = 78, to floor(79.19) = 79 -> segments 6, 7
        Assert.True(GameGlobal.CheckHoopBreakAble(145f, Flags(7)));
        // same window; 5 (= 77 % 36) and 8 (= 80 % 36) sit just outside it
        Assert.False(GameGlobal.CheckHoopBreakAble(145f, Flags(5, 8)));
    }

    [Fact]
    public void CheckHoopBreakAble_WrapsIndicesAroundTheRing()
    {
        // 75: a = -15 + 720 = 705, len 70.5, from floor(70.79)+1 = 71, to floor(72.19) = 72 -> 71 % 36 = 35, 72 % 36 = 0
        Assert.True(GameGlobal.CheckHoopBreakAble(75f, Flags(0)));
        // 0: a = -90 + 720 = 630, len 63, from floor(63.29)+1 = 64, to floor(64.69) = 64 -> 64 % 36 = 28
        Assert.True(GameGlobal.CheckHoopBreakAble(0f, Flags(28)));
        // 360: a = 270 (>= 180, no shift), len 27, from floor(27.29)+1 = 28, to floor(28.69) = 28 -> 28, same as 0
        Assert.True(GameGlobal.CheckHoopBreakAble(360f, Flags(28)));
        Assert.False(GameGlobal.CheckHoopBreakAble(360f, Flags(27, 29)));
        // -360: a = -450 + 720 = 270, len 27 -> 28 again (+720 keeps angles down to -450 positive)
        Assert.True(GameGlobal.CheckHoopBreakAble(-360f, Flags(28)));
    }

    [Fact]
    public void CheckHoopBreakAble_EmptyWindowIsNotBreakable()
    {
        bool[] full = Flags(Enumerable.Range(0, GameConst.HOOP_ITEM_COUNT).ToArray());
        // The window spans 1.4 segments, so for a real hoop angle (0..360) it is never empty and
        // the full ring (the free hoop) is breakable at every angle.
        for (float angle = 0f; angle < 360f; angle += 0.01f)
            Assert.True(GameGlobal.CheckHoopBreakAble(angle, full), "angle " + angle);
        // An empty window needs float rounding: 2e8: a = 2e8 - 90, len ~ 2e7 > 2^24 where floats
        // step by 2, so len - 0.7 + 0.99 and len + 0.7 + 0.99 both round to len:
        // from = len + 1 > to = len.
        Assert.False(GameGlobal.CheckHoopBreakAble(2e8f, full));
    }

    [Fact]
    public void CalcHoopFlagList_ClampsMinMaxToZeroAndEighteenPairs()
    {
        GameConst.OnStart();
        bool[][] list = GameGlobal.CalcHoopFlagList(600, -5, 40, false);
        HashSet<int> picked = new HashSet<int>();
        foreach (bool[] flags in list) {
            // unclamped, Random.Range(-5, 41) would index outside HOOP_FLAG_ARRAYS
            int idx = Array.IndexOf(GameConst.HOOP_FLAG_ARRAYS, flags);
            Assert.InRange(idx, 0, GameConst.HOOP_ITEM_COUNT_HALF);
            Assert.Equal(2 * idx, flags.Count(f => f));  // array idx holds idx mirrored pairs
            picked.Add(idx);
        }
        // both clamped ends stay reachable (each is missed by 600 draws with p ~ 1e-14)
        Assert.Contains(0, picked);
        Assert.Contains(GameConst.HOOP_ITEM_COUNT_HALF, picked);
    }

    [Fact]
    public void CalcHoopLists_AddTheFullRingOnlyWithFreeHoop()
    {
        GameConst.OnStart();
        bool[][] flags = GameGlobal.CalcHoopFlagList(5, 1, 3, true);
        float[] speeds = GameGlobal.CalcHoopAngleSpeedList(5, 20, 40, true);
        Assert.Equal(6, flags.Length);
        Assert.Same(GameConst.HOOP_FULL_FLAGS, flags[5]);
        Assert.True(GameConst.HOOP_FULL_FLAGS.All(f => f));
        Assert.Equal(6, speeds.Length);
        Assert.Equal(GameConst.HOOP_FULL_BREAK_ANGLE_SPEED, speeds[5]);
        Assert.All(speeds.Take(5), s => Assert.InRange(s, 20f, 40f));

        flags = GameGlobal.CalcHoopFlagList(5, 1, 3, false);
        speeds = GameGlobal.CalcHoopAngleSpeedList(5, 20, 40, false);
        Assert.Equal(5, flags.Length);
        Assert.All(flags, f => Assert.InRange(f.Count(x => x), 2, 6));
        Assert.Equal(5, speeds.Length);
        Assert.All(speeds, s => Assert.InRange(s, 20f, 40f));
    }

    [Fact]
    public void GetHoopBreakSoundName_IsOneBasedAndClampedAtBothEnds()
    {
        string[] names = GameConst.SOUND_HOOP_BREAK;
        Assert.Equal(names[0], GameConst.GetHoopBreakSoundName(0));
        Assert.Equal(names[0], GameConst.GetHoopBreakSoundName(-3));
        Assert.Equal(names[1], GameConst.GetHoopBreakSoundName(2));
        Assert.Equal(names[names.Length - 1], GameConst.GetHoopBreakSoundName(9));
        Assert.Equal(names[names.Length - 1], GameConst.GetHoopBreakSoundName(100));
    }

    [Fact]
    public void NormalRandom_StaysInBoundsAndSwapsReversedBounds()
    {
        int lowForward = 0, lowReversed = 0;
        for (int i = 0; i < 4000; ++i) {
            int forward = Tools.NormalRandom(2, 10);
            int reversed = Tools.NormalRandom(10, 2);
            Assert.InRange(forward, 2, 10);
            Assert.InRange(reversed, 2, 10);
            if (forward == 2) ++lowForward;
            if (reversed == 2) ++lowReversed;
        }
        // Swapped, (10, 2) draws like (2, 10): 2 comes up in ~18% of draws. Unswapped it would be
        // (int)(10 - 8 * rate), which gives 2 in only ~0.5% (and still stays inside [2, 10]).
        Assert.InRange(lowForward, 400, 4000);
        Assert.InRange(lowReversed, 400, 4000);
    }
}

public class StateMachineTests
{
    class RecState : StateBase
    {
        readonly List<string> mLog;
        public RecState(List<string> log) { mLog = log; }
        public override bool Enter(string pre) { mLog.Add(GetName() + ".Enter(" + (pre ?? "null") + ")"); return true; }
        public override bool Action() { mLog.Add(GetName() + ".Action(current=" + mStMachine.IsState(GetName()) + ")"); return true; }
        public override bool Leave() { mLog.Add(GetName() + ".Leave"); return true; }
        public override void OnUpdate(float dt) { mLog.Add(GetName() + ".Update"); }
    }

    static StateMachine Make(List<string> log)
    {
        StateMachine sm = new StateMachine("test");
        sm.AddState("A", new RecState(log));
        sm.AddState("B", new RecState(log));
        return sm;
    }

    [Fact]
    public void EnterState_SwitchLeavesOldBeforeEnteringNew()
    {
        List<string> log = new List<string>();
        StateMachine sm = Make(log);
        sm.EnterState("A");
        sm.EnterState("B");
        Assert.Equal(new[] { "A.Enter(null)", "A.Action(current=True)", "A.Leave", "B.Enter(A)", "B.Action(current=True)" }, log);
        Assert.True(sm.IsState("B"));
        Assert.False(sm.IsState("A"));
    }

    [Fact]
    public void EnterState_CurrentStateAgainDoesNothing()
    {
        List<string> log = new List<string>();
        StateMachine sm = Make(log);
        sm.EnterState("A");
        log.Clear();
        sm.EnterState("A");
        Assert.Empty(log);
        Assert.True(sm.IsState("A"));
    }

    [Fact]
    public void EnterState_UnknownStateLeavesNoneCurrent()
    {
        List<string> log = new List<string>();
        StateMachine sm = Make(log);
        sm.EnterState("A");
        log.Clear();
        sm.EnterState("nope");
        sm.OnUpdate(0.1f);
        Assert.Equal(new[] { "A.Leave" }, log);  // no update reaches A any more
        Assert.False(sm.IsState("A"));
        Assert.False(sm.IsState("nope"));
        sm.EnterState("A");
        Assert.Equal("A.Enter(null)", log[1]);   // nothing was current, so no previous name
    }
}
