using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// 第15关：背π
/// 游戏规则：按左右随机移动π值，出现目标数字时成功过关
/// </summary>
public class Level15Manager : MonoBehaviour
{

    [Header("UI")]
    /// <summary>
    /// 左边高亮部分值
    /// </summary>
    public Text leftText;
    /// <summary>
    /// 右边高亮部分值
    /// </summary>
    public Text rightText;
    /// <summary>
    /// 当前部分值
    /// </summary>
    public Text currentValueText;
    /// <summary>
    /// 目标部分值
    /// </summary>
    public Text targetValueText;
    /// <summary>
    /// 左移按钮
    /// </summary>
    public Button leftButton;
    /// <summary>
    /// 右移按钮
    /// </summary>
    public Button rightButton;
    /// <summary>
    /// 计时器UI
    /// </summary>
    public Text timerText;
    /// <summary>
    /// 当前值
    /// </summary>
    public int currentValue;
    /// <summary>
    /// 目标值
    /// </summary>
    public int targetValue;
    /// <summary>
    /// 游戏倒计时
    /// </summary>
    public float timerValue = 10;
    /// <summary>
    /// π字符串 π=3.1415926535897932384626433832795028841971693993751058209794459230781640628620899862803482534211706798214808651328230676470938446095505822317253594081284811174502841027019385211095559644622948954930381964428810975665933446128475648233786783165271201909145648566923460348610454326648213393607260249141273724587006606315588174881520920962829254091715364367892590360011330530548820466521384146951941511609433057
    /// </summary>
    public string piString = "3.1415926535897932384626433832795028841971693993751058209794459230781640628620899862803482534211706798214808651328230676470938446095505822317253594081284811174502841027019385211095559644622948954930381964428810975665933446128475648233786783165271201909145648566923460348610454326648213393607260249141273724587006606315588174881520920962829254091715364367892590360011330530548820466521384146951941511609433057";
    /// <summary>
    /// 中间位置
    /// </summary>
    public int locate = 2;
    /// <summary>
    /// 是否能游戏
    /// </summary>
    private bool isInGame = true;


    /// <summary>
    /// Listeners are added before the first getTargetText call, and targetValue is picked after it,
    /// so the first checkSuccess compares against 0 and cannot pass.
    /// </summary>
    void Start()
    {
        //点击左移按钮
        leftButton.onClick.AddListener(leftScroll); //获得指定对象，在点击该对象对应的按钮时执行指定方法
        //点击右移按钮
        rightButton.onClick.AddListener(rightScroll);
        //初始化目标π
        getTargetText();
        //初始化π目标值
        targetValue = Random.Range(1, 100);
        targetValueText.text = targetValue.ToString();
    }

    void Update()
    {        
        //关于计时器
        if (timerValue > 0 && isInGame)
        {
            timerValue -= Time.deltaTime;
            // Once the timer drops to or below zero the label shows "00:00" instead of a negative
            // time.
            timerText.text = timerValue > 0 ? timerValue.ToString("F2") : "00:00";
        }
        else if (timerValue < 0)
        {//游戏失败
            Fail();
            // isInGame is cleared after Fail so that Fail's own isInGame check lets the report
            // through once, and later frames report nothing.
            isInGame = false;
        }

    }

    /// <summary>
    /// 滑动左边版面
    /// </summary>
    public void leftScroll()
    {
        // Each press moves 1 to 7 steps, since the int upper bound is excluded.
        int inputValue = Random.Range(1, 8);
        print("left button click");
        StartCoroutine(leftCoroutine(inputValue));
    }
    /// <summary>
    /// 滑动右边版面
    /// </summary>
    public void rightScroll()
    {
        int inputValue = Random.Range(1, 8);
        StartCoroutine(rightCoroutine(inputValue));
    }
    /// <summary>
    /// 左按钮点击时的计算协程
    /// </summary>
    /// <param name="inputValue"></param>
    /// <returns></returns>
    IEnumerator leftCoroutine(int inputValue)
    {
        print(string.Format(" the value left click is : {0}", locate));
        for (int i = 0; i < inputValue; i++)
        {
            // locate 2 is the first digit after "3.", so the window never reaches back over the
            // decimal point.
            if (locate <= 2 ) { break; }
            locate--;
            getTargetText();
            yield return new WaitForSeconds(0.04f);
        }
    }
    /// <summary>
    /// 右按钮点击时的计算协程
    /// </summary>
    /// <param name="inputValue"></param>
    /// <returns></returns>
    IEnumerator rightCoroutine(int inputValue)
    {
       for (int i = 0; i < inputValue; i++)
        {
            // The window stops at the last two digits of π.
            if (locate >= piString.Length - 2) { break; }
            locate++;
            getTargetText();
            yield return new WaitForSeconds(0.04f);
        }
    }

    /// <summary>
    /// 获得文本内容
    /// </summary>
    private void getTargetText()
    {
        // The right text starts two places past locate, skipping the two digits shown as the
        // current value.
        int rightStart = locate+1 < piString.Length? (locate+2) : piString.Length;
        int rightLength = locate + 9 < piString.Length? 8 : piString.Length - locate - 2;
        // Left text is up to eight digits ending just before locate; near the start it shrinks,
        // e.g. locate 5 gives start 0, length 5.
        int leftStart = locate - 8 > 0? (locate - 8) : 0;
        int leftLength = locate - 8 > 0 ? 8 : locate;

        rightText.text = piString.Substring(rightStart, rightLength);
        leftText.text = piString.Substring(leftStart, leftLength);
        // The current value is the two digits at locate and locate+1, so "05" parses to 5.
        string currentValueString = piString.Substring(locate, 2);
        currentValueText.text = currentValueString;
        currentValue = int.Parse(currentValueString);

        checkSuccess();
    }

    /// <summary>
    /// 检测游戏成功
    /// </summary>
    public void checkSuccess()
    {
        // Each matching step starts its own delayed check; several can be pending at once.
        if (currentValue == targetValue) {StartCoroutine(waitToCheck());}
    }
    /// <summary>
    /// 检测过程
    /// </summary>
    /// <returns></returns>
    IEnumerator waitToCheck()
    {
        yield return new WaitForSeconds(0.5f);
        // The match is checked again after the delay, so scrolling past the target within half a
        // second does not count, nor a match once the round is over.
        if (currentValue == targetValue && isInGame)
        {
            isInGame = false;
            Success();
        }

    }


    /// <summary>
    /// 游戏失败
    /// </summary>
    public void Fail()
    {
        if (isInGame)
        {
            Debug.Log("fail");
            LevelsManager.instance.onLevelFail(targetValue, currentValue);
        }
       
    }

    /// <summary>
    /// 游戏成功
    /// </summary>
    public void Success()
    {
        Debug.Log("success");
        LevelsManager.instance.onLevelFinish(targetValue);
    }

}
