/*
 * A tempo level: two taps on the screen button measure an interval, which is turned into beats per
 * minute. A result within 2 of a random target from 1 to 99 wins. Any other result clears both tap
 * times, so the next tap starts a fresh measurement.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 第3章节：范仲淹的《岳阳楼记》节奏
/// </summary>
public class Level3Manager : MonoBehaviour
{
    [SerializeField]
    public Button screenButton;
    public Text targetText;
    public Text myValueText;
    public float firstClickTime;
    public float secoundClickTime;
    public int target;
    private int myGetValue;

    // 每分钟的毫秒数，用于换算节奏
    public int fatherValue = 60000;

    // Use this for initialization
    void Start()
    {
        screenButton.onClick.AddListener(clickScreenButton);
        target = Random.Range(1, 100);
        targetText.text = target.ToString();
    }

    // Update is called once per frame
    void Update()
    {


    }

    /// <summary>
    /// 当点击按钮时作出计算
    /// </summary>
    void clickScreenButton()
    {
        print(Time.time);
        //点击第一下
        if (firstClickTime == 0)
        {
            // A value of 0 in firstClickTime doubles as "no first tap yet".
            firstClickTime = Time.time;
        }
        //计算节奏算法
        else
        {
            //点击第二下
            secoundClickTime = Time.time;
            // Milliseconds per minute divided by the interval in milliseconds. For example, taps
            // 0.75 s apart give 60000 / 750 = 80.
            myGetValue = (int)(fatherValue / ((secoundClickTime - firstClickTime) * 1000));
            // Very fast double taps would give huge values, so the result is capped at 316.
            myGetValue = myGetValue > 316 ? 316 : myGetValue;
            print(string.Format(" the value is : {0} {1} {2}", secoundClickTime, firstClickTime, myGetValue));

            if (Mathf.Abs(target - myGetValue) <= 2)
            {
                myValueText.text = target.ToString();
                Success();
            }
            else
            {
                myValueText.text = myGetValue.ToString();
                // Clearing both times makes the next tap count as a first tap again.
                firstClickTime = 0;
                secoundClickTime = 0;
            }

        }
    }


    /// <summary>
    /// 游戏成功
    /// </summary>
    public void Success()
    {
        Debug.Log("success");
        LevelsManager.instance.onLevelFinish(target);
    }

    /// <summary>
    /// 游戏失败
    /// </summary>
    public void Fail()
    {
        Debug.Log("fail");
        LevelsManager.instance.onLevelFail(target, myGetValue);
    }
}
