/*
 * A volume level with two buttons: one moves the volume by 1 and the other by a random 1 to 16.
 * The direction comes from a weighted coin whose odds depend on whether the volume is below the
 * target. The volume is clamped to 0 to 100 and pushed to the text and slider. Update watches for
 * an exact match, then win reports to LevelsManager, may show an interstitial ad, and opens the
 * win dialog one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace RandomPlusMinus {
//第7关游戏管理
public class GameController : MonoBehaviour {
    /// <summary>
    /// instance is assigned in Start.
    /// </summary>
    public static GameController instance;
    /// <summary>
    /// 目标音量
    /// </summary>
    public int targetVolume;
    /// <summary>
    /// 目标音量文字
    /// </summary>
    public Text targetVolumeText;
    /// <summary>
    /// 当前音量文字
    /// </summary>
    public Text volumeText;
    /// <summary>
    /// 音量滑动条
    /// </summary>
    public Slider volumeSlider;
    /// <summary>
    /// 当前音量
    /// </summary>
    public int volume;
    /// <summary>
    /// 随机几率
    /// </summary>
    public int randomChance;
    /// <summary>
    /// 是否胜利
    /// </summary>
    bool isWin;
    /// <summary>
    /// 胜利弹框
    /// </summary>
    public GameObject winDialog;

	void Start () {
        instance = this;
        updateUI(0);
        initTargetVolume();
	}

    /// <summary>
    /// 加减1点击时方法
    /// </summary>
    public void onPlusMinus1()
    {
        if(isWin)
        {
            return;
        }

        // Step size for this button is always 1, against 1 to 16 for onPlusMinusN.
        int num = 1;
        int ratio;
        // Below the target, randomChance is the chance to add; at or above it, the same chance
        // goes to subtracting. A value over 50 therefore pulls the volume toward the target. For
        // example, with randomChance 70 below the target, chance(70) adds.
        if (volume < targetVolume)
        {
            ratio = randomChance;
        }else{
            ratio = 100-randomChance;
        }

        bool isPlus = chance(ratio);
        if(isPlus)
        {
            volume+=num;
        }else{
            volume-=num;
        }
        // The volume is clamped before display, so a step of 16 from 95 stops at 100.
        volume = formatVolume(volume);
        updateUI(volume);
    }

    /// <summary>
    /// 加减N点击方法
    /// </summary>
    public void onPlusMinusN()
    {
        if(isWin)
        {
            return;
        }

        // The integer upper bound is excluded, so the step is 1 to 16.
        int num = Random.Range(1,17);
        int ratio;
        if (volume < targetVolume)
        {
            ratio = randomChance;
        }else{
            ratio = 100-randomChance;
        }
    
        bool isPlus = chance(ratio);
        if(isPlus)
        {
            volume+=num;
        }else{
            volume-=num;
        }
        volume = formatVolume(volume);
        updateUI(volume);
    }

    /// <summary>
    /// 更新UI
    /// </summary>
    /// <param name="num"></param>
    public void updateUI(int num)
    {
        // updateUI also writes the volume field; Start uses this to begin at 0.
        volume = num;
        volumeText.text = volume.ToString();
        volumeSlider.value = volume;
    }

    /// <summary>
    /// 格式化0-100
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public int formatVolume(int num)
    {
        if(num < 0)
        {
            return 0;
        }

        if(num > 100)
        {
            return 100;
        }

        return num;
    }

    /// <summary>
    /// 初始化目标音量
    /// </summary>
    public void initTargetVolume()
    {
        // The target is 1 to 100 inclusive.
        targetVolume = Random.Range(1,101);
        targetVolumeText.text = targetVolume.ToString();
    }

    /// <summary>
    /// 几率
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public bool chance(int num)
    {
        // result takes one of 101 values (0 to 100), so the chance of true is (num+1)/101. For
        // example, 70 gives 71/101, and 0 still gives 1/101.
        int result = Random.Range(0,101);
        if(result <= num)
        {
            return true;
        }
        return false;
    }
    void Update()
    {
        if(!isWin)
        {
            if(volume == targetVolume)
            {
                // Setting isWin first makes win run once and blocks both buttons.
                isWin = true;
                win();
            }
        }
    }

    /// <summary>
    /// 胜利转场动画
    /// </summary>
	public void win()
    {
        LevelsManager.instance.onLevelFinish(targetVolume);

        //广告
        if(GameAdsManager.instance.isGameFailInterstitialValid()){
            // The ad is shown only when isGameFailInterstitialValid reports true.
            GameAdsManager.instance.showGameFailInterstitial(null);
        }

        StartCoroutine(showWinUI());
    }

    /// <summary>
    /// 展示胜利UI
    /// </summary>
    /// <returns></returns>
    public IEnumerator showWinUI()
    {
        // A one-second wait before the dialog appears.
        yield return new WaitForSeconds(1);
        winDialog.SetActive(true);
    }

    public void back()
    {
        SceneManager.LoadScene("main");
    }


    
}
}
