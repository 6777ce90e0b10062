/*
 * A single die drawn as a sprite. Its face is set through UpdateNum, changes every rollFreq
 * seconds while its coroutine runs, and is frozen when the player clicks or holds it. Awake caches
 * the components and builds the coroutine enumerator once. DoActivate starts that enumerator and
 * marks the die Running. HoldButtonPressed stops the same enumerator and adds the face to
 * RollDice's shared total, but only from Running, so later presses do nothing. RollDice reads
 * state and currNum every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Dice : MonoBehaviour
{
    /// <summary>
    /// 获得点击时间
    /// </summary>
    [HideInInspector]
    public float startTime;

    /// <summary>
    /// 六个数字
    /// </summary>
    public enum DiceNum { None, One, Two, There, Four, Five, Six, Max }
    /// <summary>
    /// 两个状态
    /// </summary>
    public enum State { None, Running, Stopped }
    /// <summary>
    /// 当前骰子的数字
    /// </summary>
    [HideInInspector]
    public DiceNum currNum;
    /// <summary>
    /// 启动的数字
    /// </summary>
    public DiceNum startNum = DiceNum.One;
    /// <summary>
    /// 骰子图片
    /// </summary>
    public Sprite[] pics;
    /// <summary>
    /// 频率间隔
    /// </summary>
    public float rollFreq = 0.2f;


    [HideInInspector]
    public RectTransform thisRectTransform;
    [HideInInspector]
    public Transform thisTransform;
    Canvas thisCanvas;
    CanvasRenderer canvasRenderer;
    SpriteRenderer thisSprite;
    Toggle thisToggle;
    /// <summary>
    /// 固定频率改变数字协程
    /// </summary>
    IEnumerator coroutine;
    /// <summary>
    /// 当前骰子状态
    /// </summary>
    [HideInInspector]
    public State state;

    
    void Awake()
    {
        //初始化各个组件的引用
        thisTransform = gameObject.GetComponent<Transform>();
        thisRectTransform = gameObject.GetComponent<RectTransform>();
        thisCanvas = gameObject.GetComponent<Canvas>();
        canvasRenderer = thisCanvas.GetComponent<CanvasRenderer>();
        thisSprite = gameObject.GetComponentInChildren<SpriteRenderer>();
        thisToggle = gameObject.GetComponentInChildren<Toggle>();

        //设置各个组件的默认值
        currNum = startNum;
        // pics is indexed by the enum's integer value, so index 0 belongs to None and faces One to
        // Six use indices 1 to 6; pics needs at least 7 entries.
        thisSprite.sprite = pics[(int)currNum];

        // The enumerator is stored so the same instance can be passed to both StartCoroutine and
        // StopCoroutine.
        coroutine = freqChange();
        state = State.None;
    }


    /// <summary>
    /// 更新骰子数字
    /// </summary>
    /// <param name="num"></param>
    public void UpdateNum(int num)
    {
        // num is cast directly, so 3 becomes the third face (named There). There is no range
        // check, so the sprite lookup below needs num inside the bounds of pics.
        startNum = (DiceNum)num;
        currNum = startNum;
        thisSprite.sprite = pics[(int)currNum];
    }


    void Update()
    {
        
    }

    /// <summary>
    /// 骰子开始随机的方法
    /// </summary>
    IEnumerator freqChange()
    {
        while (true)
        {
            yield return new WaitForSeconds(rollFreq);
            // Adding 1 to Six gives Max, which the check below wraps to One. Rolling therefore
            // cycles 1 to 6 and never shows None.
            currNum = currNum+1;
            if (currNum == DiceNum.Max)
            {
                currNum = DiceNum.One;
            }
            thisSprite.sprite = pics[(int)currNum];
        }
    }

    /// <summary>
    /// 激活骰子，开始计时，加载骰子速度协程
    /// </summary>
    public void DoActivate()
    {
        startTime = Time.time;
        StartCoroutine(coroutine);
        state = State.Running;
    }


    /// <summary>
    /// 点击停止按钮时的方法
    /// </summary>
    public void HoldButtonPressed()
    {
        if (state == State.Running)
        {
            state = State.Stopped;
            // Disabling the toggle and forcing it on leaves it showing as held, and the player
            // cannot toggle it back.
            thisToggle.enabled = false;
            thisToggle.isOn = true;
            StopCoroutine(coroutine);

            // The stopped face goes into the shared total at once. RollDice.Update also rebuilds
            // currNum from every stopped die on each frame.
            RollDice.inst.currNum += (int)currNum;
            RollDice.inst.currNumText.text = RollDice.inst.currNum.ToString();
        }
    }
    /// <summary>
    /// 鼠标事件
    /// </summary>
    void OnMouseDown()
    {
        // Unity calls OnMouseDown for clicks on this object's collider. Because RollDice sets
        // simulateMouseWithTouches, touches arrive here too.
        HoldButtonPressed();
    }

}
