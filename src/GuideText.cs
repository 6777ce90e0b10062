/*
 * Supplies per-level instruction text and two common guide captions in English or Chinese, picking
 * the language through GlobalGameConfigure.getSystemLanguage on each call. Main.onLevelClick
 * passes the level's scene name to getGuideText, which forwards it to enVersion or cnVersion. Both
 * switch on the same scene names and return an empty string for a name without text.
 * GameUI.initLanguage reads the two captions. Two tables also map scene names to index positions.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuideText
{
    /// <summary>
    /// Gives each of fifteen scene names a position from 0 to 14; the English table below holds the
    /// same names at the same positions.
    /// </summary>
    private static Dictionary<string, int> chineseGuideIndex = new Dictionary<string, int>
	{
		{
			"RandomPlusMinus",
			0
		},
		{
			"AccelerationVolumn",
			1
		},
		{
			"HorizontalParabola",
			2
		},
		{
			"BinarySwitcher",
			3
		},
		{
			"BoxPaint",
			4
		},
		{
			"CastTarget",
			5
		},
		{
			"InputLarge",
			6
		},
		{
			"level5",
			7
		},
		{
			"level14",
			8
		},
		{
			"level15",
			9
		},
		{
			"level16",
			10
		},
		{
			"level17",
			11
		},
		{
			"level19",
			12
		},
		{
			"BatteryGame",
			13
		},
		{
			"FallingCube",
			14
		}
	};

    /// <summary>
    /// Same fifteen names at the same positions as the Chinese table above.
    /// </summary>
    private static Dictionary<string, int> englishGuideIndex = new Dictionary<string, int>
    {
        {
            "RandomPlusMinus",
            0
        },
        {
            "AccelerationVolumn",
            1
        },
        {
            "HorizontalParabola",
            2
        },
        {
            "BinarySwitcher",
            3
        },
        {
            "BoxPaint",
            4
        },
        {
            "CastTarget",
            5
        },
        {
            "InputLarge",
            6
        },
        {
            "level5",
            7
        },
        {
            "level14",
            8
        },
        {
            "level15",
            9
        },
        {
            "level16",
            10
        },
        {
            "level17",
            11
        },
        {
            "level19",
            12
        },
        {
            "BatteryGame",
            13
        },
        {
            "FallingCube",
            14
        }
    };

    /// <summary>
    /// Called each time a level opens, so a language change shows from the next level on. The
    /// default case returns empty, though getSystemLanguage only yields English or Chinese.
    /// </summary>
    public static string getGuideText(string gameName)
    {
        switch (GlobalGameConfigure.getSystemLanguage())
        {
            case SystemLanguage.English:
                return enVersion(gameName);
            case SystemLanguage.Chinese:
                return cnVersion(gameName);
            default:
                return string.Empty;
        }
    }

    public static string enVersion(string gameName)
    {
        // Case labels must match the scene names in GlobalGameConfigure.levelsData exactly; for
        // example, level 3 maps to level14, which reaches the Pi text.
        switch (gameName)
        {
            case "RandomPlusMinus":
                return "Press the button to do add-subtract randomly and try to make the calculation match the target value.";
            case "AccelerationVolume":
                return "Player can change the Speed to influence the Volume by moving the blue acceleration button(\"Boost\").";
            case "HorizontalParabola":
                return "Press the speaker icon, hold to change the power of the shot, and release to shoot. Try to make the point of fall equal to the target value.";
            case "BinarySwitcher":
                return "There are 8 switches which stand for different binary equations, and player can obtain the value by switching on or off.";
            case "BoxPaint":
                return "Player paints within the red square with black, and make the percentage of black equals to the target value.";
            case "CastTarget":
                return "Player should adjust the Angle and Speed and tap the speaker icon to shoot. Try to match the peak with the target value.";
            case "level3":
                return "Click on the screen twice in succession to get a value";
            case "level5":
                return "Input any number to get a calculated value.";
            case "level14":
                return "Within the fixed time, player should fill in the Pi.";
            case "level15":
                return "Within the limited time, player try to find the target number by picking two contiguous numbers from the Pi.";
            case "level16":
                return "Tap the screen to make the block fall, and tap again to make it stop to get a number. Try to match the number and the target value.";
            case "level17":
                return "3 scroll bars, from top to the bottom, stand for hundreds, tens, and digits respectively. Wait for the little triangle moves to proper position, and press the round button to get the target value.";
            case "level19":
                return "Tap START to roll the dice and tap one dlice to stop rolling. Try to match the sum of the holded numbers with the target value.";
            // BatteryGame has no text, so the guide label is blank for level 15, just as for an
            // unknown name.
            case "BatteryGame":
                return string.Empty;
            case "FallingCube":
                return "Use the left and right arrow keys to control, and try to achieve the target value by touching and eluding.";
            default:
                return string.Empty;
        }
    }

    public static string cnVersion(string gameName)
    {
        // Same case labels as enVersion; both switches have to change together when a level is
        // added or renamed.
        switch (gameName)
        {
            case "RandomPlusMinus":
                return "点击按钮即可使当前值变化";
            case "AccelerationVolume":
                return "玩家移动代表加速度的蓝色圆钮得到一个位移值即可控制音量值";
            case "HorizontalParabola":
                return "长按音量图标来调整抛物落点，松开即可打出炮弹，落点位置等于目标数值即过关";
            case "BinarySwitcher":
                return "8个开关分别代表不同二进制算式，玩家可自由选择开关状态获得数值";
            case "BoxPaint":
                return "玩家在方框内涂黑，涂黑所占百分比等于给定值即过关（注意不能超过红色框）";
            case "CastTarget":
                return "玩家调整方向条和力度条后点击音量图标来打出炮弹，最高点高度等于目标值即过关";
            case "level3":
                return "在屏幕上连续点击两次即可得一个数值";
            case "level5":
                return "输入任意数字将得到一个计算后的结果（需自己推断运算过程哦）";
            case "level14":
                return "玩家在固定时间内，在游戏中的数字键盘中正确填入圆周率数值即可";
            case "level15":
                return "玩家用左右按键在π值中选取两个相邻的数字，一定时间内找到给定的值即过关";
            case "level16":
                return "玩家点击一次直尺开始掉落，再点击一次停止。得到的数字等于给定值时即过关";
            case "level17":
                return "滚动条从上到下分别代表百位、十位、各位的数值变化，玩家在标志滚动到合适位置时按下圆钮使最终数字为目标数值即可过关";
            case "level19":
                return "玩家点击START按钮可摇动骰子，点击一个骰子选框可锁定对应的点数。当前已Hold住的骰子点数之和等于目标值即可过关";
            case "BatteryGame":
                return string.Empty;
            case "FallingCube":
                return "使用左右方向键移动音量图标来达到碰触或者躲避方块得到目标数值";
            default:
                return string.Empty;

        }
    }

    /// <summary>
    /// Caption for the first guide image: the number inside is the target score.
    /// </summary>
    public static string getCommonGuideText1()
    {
        // Read when initLanguage runs, so the caption changes only when initLanguage runs again.
        switch (GlobalGameConfigure.getSystemLanguage())
        {
            case SystemLanguage.English:
                return "is target score";
            case SystemLanguage.Chinese:
                return "内数字表示目标分数";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Caption for the second guide image: the number above is the current score.
    /// </summary>
    public static string getCommonGuideText2()
    {
        // Like getCommonGuideText1, this is evaluated once per initLanguage call.
        switch (GlobalGameConfigure.getSystemLanguage())
        {
            case SystemLanguage.English:
                return "is current score";
            case SystemLanguage.Chinese:
                return "上方数字表示当前分数";
            default:
                return string.Empty;
        }
    }
}
