/*
 * Static helpers for Unix-epoch timestamps, percentage-style chance tests and an integer draw
 * biased toward the middle of a range. NormalRandom takes a uniform value and finds where it falls
 * in an ascending threshold table. It then scales that position into [min, max], and a test method
 * tallies its output.
 */
using UnityEngine;
using System;
using Debug = UnityEngine.Debug;

public static class Tools
{
    #region 时间戳

    static public long GetTimeStampSecond()
    {
        return GetTimeStampMs() / 1000L;
    }

    static public long GetTimeStampMs()
    {
        // Convert.ToInt64 rounds the fractional millisecond count to the nearest integer;
        // GetTimeStampSecond then truncates it by integer division.
        return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds * 1000);
    }
    #endregion

    /// <summary>
    /// 正态分布随机数工具
    /// </summary>
    #region NORMAL_RANDOM_TOOL
    private static bool RateTest(int full, int rate)
    {
        // A rate at or above full always passes and a negative rate always fails. Otherwise
        // Random.Range(0, full) draws 0..full-1, so RateTest100(30) passes on draws 0..29, a 30%
        // chance.
        return rate >= full || (rate >= 0 && UnityEngine.Random.Range(0, full) < rate);
    }

    public static bool RateTest10000(int rate)
    {
        return Tools.RateTest(10000, rate);
    }

    public static bool RateTest100(int rate)
    {
        return Tools.RateTest(100, rate);
    }

    /// <summary>
    /// Ascending thresholds whose gaps between neighbours are widest near the middle (about 200)
    /// and shrink toward the ends (down to 1), so a uniform draw lands in middle positions most
    /// often.
    /// </summary>
    private static readonly int[] NORMAL_RANDOM_BASE_ARR = {
		165, 331, 498, 667, 837, 1008, 1180, 1354, 1529, 1705,
		1882, 2060, 2239, 2419, 2600, 2782, 2965, 3149, 3334, 3520,
		3707, 3895, 4084, 4274, 4464, 4655, 4847, 5040, 5233, 5427,
		5621, 5816, 6012, 6208, 6405, 6602, 6800, 6998, 7196, 7395,
		7594, 7793, 7993, 8193, 8393, 8593, 8793, 8993, 9193, 9393,
		9594, 9794, 9994, 10194, 10394, 10594, 10794, 10994, 11194, 11393, 
		11592, 11791, 11989, 12187, 12385, 12582, 12779, 12975, 13171, 13366,
		13560, 13754, 13947, 14140, 14332, 14523, 14713, 14903, 15092, 15280,
		15467, 15653, 15838, 16022, 16205, 16387, 16568, 16748, 16927, 17105,
		17282, 17458, 17633, 17807, 17979, 18150, 18320, 18489, 18656, 18822,
		18987, 19150, 19312, 19473, 19632, 19790, 19946, 20101, 20254, 20406,
		20557, 20706, 20853, 20999, 21143, 21286, 21427, 21567, 21705, 21841,
		21976, 22109, 22240, 22370, 22498, 22624, 22749, 22872, 22993, 23113, 
		23231, 23347, 23461, 23574, 23685, 23794, 23901, 24007, 24111, 24213,
		24314, 24413, 24510, 24605, 24699, 24791, 24881, 24969, 25056, 25141,
		25224, 25305, 25385, 25463, 25539, 25614, 25687, 25758, 25828, 25896,
		25962, 26027, 26090, 26151, 26211, 26269, 26326, 26381, 26435, 26487,
		26538, 26587, 26635, 26681, 26726, 26769, 26811, 26851, 26890, 26928, 
		26964, 26999, 27033, 27065, 27096, 27126, 27155, 27182, 27208, 27233,
		27257, 27280, 27302, 27323, 27343, 27362, 27380, 27397, 27413, 27428, 
		27442, 27455, 27467, 27478, 27489, 27499, 27508, 27516, 27524, 27531,
		27538, 27544, 27549, 27554, 27558, 27562, 27565, 27568, 27571, 27573,
		27575, 27577, 27578, 27579, 27580, 27581, 27582, 27583, 27584, 27585,
		27586
	};

    private static readonly int NORMAL_RANDOM_BASE_ARR_LEN = NORMAL_RANDOM_BASE_ARR.Length;

    private static readonly int NORMAL_VALUE_MAX = NORMAL_RANDOM_BASE_ARR[NORMAL_RANDOM_BASE_ARR_LEN - 1];

    /// <summary>
    /// 正态分布随机数(min~max之间的随机数，左闭右闭)
    /// </summary>
    /// <param name="min"></param>
    /// <param name="max"></param>
    /// <returns></returns>
    public static int NormalRandom(int min, int max)
    {
        if (min == max)
        {
            return min;
        }
        int temp;
        // Reversed bounds are swapped, so NormalRandom(10, 5) behaves like NormalRandom(5, 10).
        if (min > max)
        {
            temp = min;
            min = max;
            max = temp;
        }

        //1.生成0-NORMAL_VALUE_MAX之间的随机数
        int randomed = UnityEngine.Random.Range(0, Tools.NORMAL_VALUE_MAX + 1);
        int index = -1;
        //2.检查落在哪个区间[0, NORMAL_RANDOM_ARR)，得到index
        for (int i = 0; i < Tools.NORMAL_RANDOM_BASE_ARR_LEN; i++)
        {
            if (randomed < Tools.NORMAL_RANDOM_BASE_ARR[i])
            {
                index = i;
                break;
            }

        }
        // Because the search uses strict less-than, only the top value NORMAL_VALUE_MAX is below
        // no entry; it maps to the last position.
        if (index < 0)
        {
            index = Tools.NORMAL_RANDOM_BASE_ARR_LEN - 1;
        }

        //3.返回范围[min, max]内的随机数
        int ret = 0;
        float range = max - min;
        float rightRate = (float)(index + 1) / Tools.NORMAL_RANDOM_BASE_ARR_LEN;
        // The position's upper edge, (index + 1) / length, scales the range and the cast
        // truncates. With 231 entries, min 50 and max 149, index 114 gives 99 * 115 / 231 ≈ 49.3,
        // so the result is 99; the last index returns max exactly.
        ret = (int)(range * rightRate + min);

        return ret;
    }

    //测试分布是否正确
    public static void _testNormalRandom()
    {

        int len = 100;
        int[] arr = new int[len + 1];
        int testTimes = 100000;
        int startIndex = 50;
        for (int i = 0; i < testTimes; i++)
        {
            // Draws 100000 values in [50, 149] and counts each one at its offset from 50 in arr.
            arr[NormalRandom(startIndex, startIndex + len - 1) - startIndex]++;
        }


        Debug.LogError(string.Empty);
    }
    #endregion
}
