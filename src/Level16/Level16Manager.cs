/*
 * A measuring level: one button drops a ruler, stops it, and then restarts the scene. The player's
 * value is how far the ruler's y position sits from the line's startLocation, as a percentage of
 * the ruler's collider height. A stop within 2 of a random target from 1 to 99 wins.
 * RuleController only flips physics simulation on and off. lineController sets isEnterLine when
 * something enters its trigger, and only after that does Update show live values.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Level16 {
/// <summary>
/// 第16关：测音阶
/// 游戏规则：规则下落到目标 音阶为止，结束
/// </summary>
public class Level16Manager : MonoBehaviour
{
    [Header("UI")]
    /// <summary>
    /// 开始、下落、停止按钮
    /// </summary>
    public Button controllerBtn;
    /// <summary>
    /// 目标 音阶值
    /// </summary>
    public Text targetVoiceText;
    /// <summary>
    /// 当前音阶值
    /// </summary>
    public Text currentVoiceText;

    [Header("Game")]
    /// <summary>
    /// 规则
    /// </summary>
    public RuleController rule;
    /// <summary>
    /// 线
    /// </summary>
    public lineController line;

    /// <summary>
    /// 目标音阶
    /// </summary>
    private int targetVoice;
    /// <summary>
    /// 当前音阶
    /// </summary>
    private int currentVoice;
    /// <summary>
    /// 当前状态
    /// </summary>
    private ControllerState state;
    /// <summary>
    /// 规则停止时的时间
    /// </summary>
    private float endTime;
    /// <summary>
    /// 是否可以游戏
    /// </summary>
    private bool isInGame = true;

    void Start()
    {
        targetVoice = Random.Range(1,100);
        targetVoiceText.text = targetVoice.ToString();
        currentVoiceText.text = "0";

        //获得按钮
        controllerBtn.onClick.AddListener(controllerButtonClick);
    }


    void Update()
    {
        if(isInGame && line.isEnterLine)
        {
            // Distance over ruler height, times 100, truncated toward zero. For example, y = -1.5,
            // startLocation = 0 and length = 3 give |−1.5|/3·100 = 50.
            currentVoice = (int)(Mathf.Abs(rule.transform.position.y-line.startLocation)/rule.length * 100f);
            // A result of 0 leaves the "0" set in Start on screen.
            if (currentVoice>0)
            {
                currentVoiceText.text = currentVoice.ToString();
            }
        }
    }


    /// <summary>
    /// 按钮点击方法
    /// </summary>
    public void controllerButtonClick()
    {
        //开始状态，开始下落
        if (state == ControllerState.Init)
        {
            // changeRigidbodyState flips simulated, so this press and the next one form one
            // start/stop pair.
            state = ControllerState.Fall;
            rule.changeRigidbodyState();
        }
        //下落状态，停止下落
        else if (state == ControllerState.Fall)
        {
            // Clearing isInGame stops Update from overwriting the result text written below.
            isInGame = false;
            state = ControllerState.Stop;
            rule.changeRigidbodyState();
            endTime = Time.time;
            print(string.Format(" the value rule current y is : {0}",rule.transform.position.y));
            // The value is recomputed at the moment of stopping with the same formula Update uses.
            currentVoice = (int)(Mathf.Abs(rule.transform.position.y-line.startLocation)/rule.length * 100f);

            // The tolerance of 2 means a target of 40 accepts anything from 38 to 42. On a win the
            // exact target is shown instead of the measured value.
            if (Mathf.Abs(currentVoice-targetVoice) <= 2)
            {
                currentVoiceText.text = targetVoice.ToString();
                Success();
            }else{
                currentVoiceText.text = currentVoice.ToString();
                Fail();
            }

        }
        //停止状态，游戏失败重开
        else if (state == ControllerState.Stop)
        {
            // A third press restarts the level; this needs a scene named "level16" to be loadable.
            SceneManager.LoadScene("level16");
        }

    }

    /// <summary>
    /// 游戏失败
    /// </summary>
    public void Fail()
    {
        Debug.Log("fail");
        LevelsManager.instance.onLevelFail(targetVoice, currentVoice);
    }

    /// <summary>
    /// 游戏成功
    /// </summary>
    public void Success()
    {
        Debug.Log("success");
        LevelsManager.instance.onLevelFinish(targetVoice);
    }
}

/// <summary>
/// 规则，下落方块
/// </summary>
public class RuleController:MonoBehaviour
{
    /// <summary>
    /// 刚体组件
    /// </summary>
    Rigidbody2D myRigidbody;
    /// <summary>
    /// 碰撞体组件
    /// </summary>
    BoxCollider2D myCollider;
    /// <summary>
    /// 碰撞体长度
    /// </summary>
    public float length;

    void Start()
    {
        //初始化各个参数
        myRigidbody = GetComponent<Rigidbody2D>();
        myCollider = GetComponent<BoxCollider2D>();
        // The collider's world-space height is the 100% reference in Level16Manager's percentage
        // formula.
        length = myCollider.bounds.size.y;
        print(string.Format(" the value myRuleLength is : {0}",length));
    }

    /// <summary>
    /// 转换刚体状态，是否可以受到刚体影响
    /// </summary>
    public void changeRigidbodyState()
    {
        // While simulated is false, the Rigidbody2D neither moves nor collides, so the ruler
        // freezes where it is.
        myRigidbody.simulated = !myRigidbody.simulated;
    }
}


/// <summary>
/// 切线
/// </summary>
public class lineController:MonoBehaviour
{
    /// <summary>
    /// 规则碰到切线的时间
    /// </summary>
    public float enterTime;
    /// <summary>
    /// 规则离开切线的时间
    /// </summary>
    public float exitTime;
    /// <summary>
    /// 规则在切线时的位置
    /// </summary>
    public float startLocation;
    /// <summary>
    /// 规则是否碰到了切线
    /// </summary>
    public bool isEnterLine;

    void Start()
    {
        
    }


    void Update()
    {
        
    }

    /// <summary>
    /// 当规则碰到切线时
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerEnter2D(Collider2D other)
    {
        // Nothing in the shown code clears this flag, so live values keep showing for the rest of
        // the round.
        isEnterLine = true;
        print("trigger enter");
        // enterTime and exitTime are plain Time.time stamps in seconds.
        enterTime = Time.time;
        print(other.gameObject.name);
        print(string.Format(" the value enter trigger is : {0}", other.transform.position.y));
    }


    /// <summary>
    /// 当规则通过切线时
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerExit2D(Collider2D other) 
    {
        print("trigger exit");
        exitTime = Time.time;

        print(string.Format(" the value exit trigger is : {0}", other.transform.position.y));

    }
}
}
