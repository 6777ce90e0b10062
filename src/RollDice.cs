/*
 * The first chapter's dice game. Start clones the Dice prefab into a grid scaled to fill the
 * canvas width, each clone on a random face. The start button sets every die rolling, and the
 * player freezes them one at a time. While the state is Started, Update sums the stopped dice
 * every frame. Hitting the target exactly wins at any moment, going over it loses early, and a
 * mismatch once all dice are stopped also loses. inst lets each Dice add its face to currNum and
 * currNumText directly.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 第一章节
/// 骰子和规则
/// </summary>
public class RollDice : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start and read by Dice.HoldButtonPressed.
    /// </summary>
    public static RollDice inst;
    /// <summary>
    /// 游戏会状态
    /// </summary>
    public enum State { None, Prepared, Started, Succeeded, Failed }
    /// <summary>
    /// 拖动骰子预置体
    /// </summary>
    public Dice stdObj;
    /// <summary>
    /// 骰子组
    /// </summary>
    Dice[] dices;

    /// <summary>
    /// 骰子行数
    /// </summary>
    public int dicesRow;
    /// <summary>
    /// 骰子列数
    /// </summary>
    public int dicesCol;
    /// <summary>
    /// 骰子个数
    /// </summary>
    int diceCnt;

    /// <summary>
    /// 目标数字
    /// </summary>
    public int targetNum;
    /// <summary>
    /// 当前数字
    /// </summary>
    [HideInInspector]
    public int currNum;

    /// <summary>
    /// 主画布
    /// </summary>
    public Canvas mainCanvas;
    RectTransform canvasTrans;

    /// <summary>
    /// 开始按钮
    /// </summary>
    public Button startButton;
    /// <summary>
    /// 当前值文本
    /// </summary>
    public Text currNumText;
    /// <summary>
    /// 目标值文本
    /// </summary>
    public Text targetNumText;

    /// <summary>
    /// 获得主相机引用
    /// </summary>
    [HideInInspector]
    public Camera mainCam;

    float scrWidth;
    float scrHeight;
    Vector3 currPos;
    /// <summary>
    /// 水平填充比例
    /// </summary>
    float xPadding = 0.04f;
    float xPaddingPx; 
    /// <summary>
    /// 间距比例
    /// </summary>
    float spacing = 0.02f;
    float spacingPx;
    /// <summary>
    /// y轴最小值比例
    /// </summary>
    float yMin = 0.2f;
    float yMinPx;
    /// <summary>
    /// 骰子宽度
    /// </summary>
    float diceWidth;
    /// <summary>
    /// 骰子的高度
    /// </summary>
    float diceHeight;
    /// <summary>
    /// 骰子的实际宽度
    /// </summary>
    float diceActualWidth;
    /// <summary>
    /// 骰子的实际高度
    /// </summary>
    float diceActualHeight;
    /// <summary>
    /// 缩放比例
    /// </summary>
    float scaleF;
    /// <summary>
    /// 缩放矢量
    /// </summary>
    Vector3 scaleV;
    /// <summary>
    /// 骰子位置
    /// </summary>
    Vector3 posVec;
    /// <summary>
    /// 当前游戏状态
    /// </summary>
    State state;


    void Start()
    {
        //让移动端触摸模拟鼠标点击
        Input.simulateMouseWithTouches = true;

        inst = this;
        //获得主画布设备信息
        canvasTrans = mainCanvas.GetComponent<RectTransform>();
        //获得主相机
        mainCam = gameObject.GetComponent<Camera>();

        //初始化骰子数量
        diceCnt = dicesRow * dicesCol;
        //初始化每个骰子
        dices = new Dice[diceCnt];

        //获得屏幕宽高
        scrWidth = canvasTrans.rect.width;
        scrHeight = canvasTrans.rect.height;
        //获得屏幕x轴左开始地方的距离
        xPaddingPx = scrWidth * xPadding;
        //获得间距
        spacingPx = scrWidth * spacing;


        // Clones are parented to the canvas so their local positions below are in canvas units.
        for (int i = 0; i < diceCnt; i++)
        {
            //克隆骰子对象
            dices[i] = Instantiate(stdObj, canvasTrans);
            // Starting faces are 1 to 6; the int upper bound is excluded.
            dices[i].UpdateNum(Random.Range(1, 7));
        }


        //记录骰子宽以及高的数据
        diceWidth = dices[0].thisRectTransform.rect.size.x;
        // Size is read from the first clone only, since all clones share the prefab.
        diceHeight = dices[0].thisRectTransform.rect.size.y;
        //缩放骰子
        diceActualWidth = (scrWidth - 2 * xPaddingPx - (dicesCol - 1) * spacingPx) / dicesCol;
        // Example: a canvas 1000 wide with 4 columns gives padding 40 and spacing 20, so
        // (1000−80−60)/4 = 215 per die. A prefab 100 wide then gets scaleF 2.15.
        scaleF = diceActualWidth / diceWidth;
        diceActualHeight = scaleF * diceHeight;
        scaleV = Vector3.one * scaleF;

        //获得在屏幕中的yMin的位置
        yMinPx = scrHeight * yMin;
        posVec.z = 0;
        for (int i = 0; i < diceCnt; i++)
        {
            //跟设置骰子缩放
            dices[i].thisTransform.localScale = scaleV;
            //设置骰子的位置
            posVec.x = -scrWidth / 2 + xPaddingPx + diceActualWidth / 2 + (i % dicesCol) * (diceActualWidth + spacingPx);
            // Positions are measured from the canvas centre. Columns come from i % dicesCol and
            // grow rightward; rows come from i / dicesCol and grow downward from yMinPx below the
            // top edge. With the numbers above, column 0 sits at x = −500+40+107.5 = −352.5.
            posVec.y = scrHeight / 2 - (yMinPx + (i / dicesCol) * (diceActualHeight + spacingPx));
            dices[i].thisRectTransform.localPosition = posVec;
        }



        targetNumText.text = targetNum.ToString();
        // With state None, Update does nothing until StartButtonPressed sets Started.
        state = State.None;
    }
    
    void Update()
    {
        bool allStopped;
        bool isFailed = false;

        if (state == State.Started)
        {
            allStopped = true;
            // Any die still rolling marks the round as not yet fully stopped.
            foreach (var item in dices)
            {
                if (item.state != Dice.State.Stopped)
                {
                    allStopped = false;
                }
            }

            if (allStopped)
            {
                // currNum is rebuilt from the faces, replacing whatever the dice added themselves.
                currNum = 0;
                foreach (var item in dices)
                {
                    currNum += (int)item.currNum;
                }

                currNumText.text = currNum.ToString();

                // For example, a target of 10 with dice showing 4, 3 and 3 succeeds.
                if (currNum == targetNum)
                {
                    state = State.Succeeded;

                    LevelsManager.instance.onLevelFinish(targetNum);

                }
                else { isFailed = true; }
            }
            else
            {
                // While some dice roll, each one still rolling adds at least 1 when it stops, so a
                // partial sum above the target can only grow and is already a loss.
                currNum = 0;
                //停止的数字绝对是正确答案的子集
                foreach (var item in dices)
                {
                    if (item.state == Dice.State.Stopped) { currNum += (int)item.currNum; }
                }

                // Reaching the target exactly wins even while other dice are still rolling.
                if (currNum == targetNum)
                {
                    state = State.Succeeded;

                    LevelsManager.instance.onLevelFinish(targetNum);

                }
                else if (currNum > targetNum) { isFailed = true; }
            }

            if (isFailed)
            {
                // Leaving Started stops all further checks, so the failure is reported once.
                state = State.Failed;
                LevelsManager.instance.onLevelFail(targetNum, currNum);
            }
        }
    }

    /// <summary>
    /// 开始方法，启动骰子以及清空记数
    /// </summary>
    public void StartButtonPressed()
    {
        // Disabling the button blocks a second press, so the dice are activated only once.
        startButton.enabled = false;
        currNum = 0;
        currNumText.text = currNum.ToString();
        foreach (var item in dices)
        {
            // Each die starts its own coroutine and becomes Running, which Update then tracks.
            item.DoActivate();
        }
        state = State.Started;
    }
}
