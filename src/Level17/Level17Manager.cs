using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

namespace Level17 {
public class Level17Manager : MonoBehaviour
{
    [Header("UI")]
    /// <summary>
    /// 按钮按下
    /// </summary>
    public Button clickButton;
    /// <summary>
    /// 目标数字
    /// </summary>
    public Text targetText;
    /// <summary>
    /// 展示数字
    /// </summary>
    public Text showText;
    /// <summary>
    /// 个位数字
    /// </summary>
    public Text geText;
    /// <summary>
    /// 十位数字
    /// </summary>
    public Text shiText;
    /// <summary>
    /// 百位数字
    /// </summary>
    public Text baiText;
    /// <summary>
    /// 字符线列表
    /// </summary>
    public List<LineManager> myCuteLineList = new List<LineManager>();
    /// <summary>
    /// 点击次数
    /// </summary>
    private int clickNum;
    /// <summary>
    /// 显示的数值
    /// </summary>
    private int showNum;
    /// <summary>
    /// 当前选择的数值
    /// </summary>
    private int myValue;
    /// <summary>
    /// 目标值
    /// </summary>
    private int targetNum;


    void Start()
    {
        //设置目标值
        targetNum = UnityEngine.Random.Range(1,100);
        targetText.text = targetNum.ToString();

        //点击按钮
        clickButton.onClick.AddListener(buttonClicked);
    }
    

    /// <summary>
    /// 按钮被点击，作出相应操作
    /// </summary>
    public void buttonClicked()
    {
        // clickNum indexes the list directly, so the list needs at least three lines for the first
        // three clicks.
        int currNum = myCuteLineList[clickNum].mySliderValue;
        myCuteLineList[clickNum].stop();
        // The three clicks fill hundreds, tens and ones in that order.
        if (clickNum == 0)
        {
            ShowNum += currNum * 100;
            baiText.text = currNum.ToString();
        }
        else if (clickNum == 1)
        {
            ShowNum += currNum * 10;
            shiText.text = currNum.ToString();
        }
        else if(clickNum == 2)
        {
            ShowNum += currNum;
            geText.text = currNum.ToString();
        }
        else
        {
            clickNum = -1;
            ShowNum = 0;
            geText.text = "0";
            shiText.text = "0";
            baiText.text = "0"; 
        }

        //如果输入的当前值已经等于目标值，游戏成功
        if (ShowNum == targetNum)
        {
            success();
        }
        //如果第三个数输入完后没有等于目标值，游戏失败
        if(clickNum == 2 && ShowNum != targetNum)
        {
            fail();
        }

        // After the reset branch this brings clickNum to 0, so the next click fills hundreds.
        clickNum++;
    }


    private int ShowNum { get => showNum; set => showNum = value; }


    /// <summary>
    /// 游戏成功
    /// </summary>
    public void success()
    {
        Debug.Log("success");
        LevelsManager.instance.onLevelFinish(targetNum);
    }

    /// <summary>
    /// 游戏失败
    /// </summary>
    public void fail()
    {
        Debug.Log("fail");
        LevelsManager.instance.onLevelFail(targetNum, ShowNum);
    }

}

/// <summary>
/// 字符滑动线管理器
/// </summary>
public class LineManager : MonoBehaviour
{
    /// <summary>
    /// 请求获取Slider组件
    /// </summary>
    public Slider mySlider;
    /// <summary>
    /// slider的值
    /// </summary>
    public int mySliderValue {get{return (int)mySlider.value;}}
    /// <summary>
    /// 当前值
    /// </summary>
    private int currentValue;
    /// <summary>
    /// 是否停止
    /// </summary>
    private bool isStop;  
    /// <summary>
    /// 滑动速度
    /// </summary>
    public float speed = 1;
    /// <summary>
    /// 是否朝右滑动
    /// </summary>
    private bool isRightRoad =true;

    void Start()
    {
       
    }

    /// <summary>
    /// 停止线性移动
    /// </summary>
    public void stop()
    {
        isStop = true;
    }

    void Update()
    {
        if(isStop)
        {
            return;
        }

        // Slider movement per frame at speed units per second, so it is frame-rate independent.
        float changeValuePerSec = Time.deltaTime*speed;

        if (isRightRoad)
        {
            //右移判定
            if (mySlider.value+changeValuePerSec > 9.9)
            {   
                //非法情况作出的调整
                mySlider.value -= changeValuePerSec; 
                isRightRoad = false;
            }
            else
            {   
                //合法
                mySlider.value += changeValuePerSec;
            }   
        }
        else //左移判定
        {
            // At the low end it bounces back above 0 instead of going negative.
            if (mySlider.value-changeValuePerSec<0)
            {
                mySlider.value += changeValuePerSec; 
                isRightRoad = true;
            }
            else
            {
                mySlider.value -= changeValuePerSec;
            }
        }

    }


}
}
