/*
 * A black-box level. A hidden operator is picked at random from blackBox, and buildValue uses it
 * to turn the number the player types into a value. Each digit passed to onButtonClick updates a
 * four-slot display string and the number entered so far, then calcCurrentValue runs the operator
 * and compares the result with the target. The target itself comes from buildValue, so some input
 * can reach it. reset clears only the typed input.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Level5 {
    public class Level5Manager : MonoBehaviour
    {
        [Header("UI")]
        /// <summary>
        /// 计时器文本
        /// </summary>
        public Text timerText;
        /// <summary>
        /// 目标值文本
        /// </summary>
        public Text targetText;
        /// <summary>
        /// 当前值文本
        /// </summary>
        public Text currentText;
        /// <summary>
        /// 当前转换后的字符串
        /// </summary>
        public Text changeStringText;
        /// <summary>
        /// 重置按钮
        /// </summary>
        public Button resetButton;



        [Header("Value")]
        /// <summary>
        /// 倒计时计时器
        /// </summary>
        public float timerValue = 10f;
        /// <summary>
        /// 目标值
        /// </summary>
        public int targetValue;
        /// <summary>
        /// 当前值
        /// </summary>
        public int currentValue;
        /// <summary>
        /// 当前转换后的字符
        /// </summary>
        public string changeStringValue = "____";
        /// <summary>
        /// 当前转换的数字记录
        /// </summary>
        public int numChangeValue;
        /// <summary>
        /// 黑匣子里的操作符
        /// </summary>
        public List<string> blackBox = new List<string>(){"+","-","*","/"};
        /// <summary>
        /// 当前黑匣子操作符
        /// </summary>
        public string currentOperate;


        void Start()
        {

            //获得当前黑匣子操作符
            currentOperate = blackBox[Random.Range(0,blackBox.Count)];

            // A target outside 1 to 100 is rebuilt by sending a random 1 to 99 through the same
            // operator. With "*", for example, 30 becomes 59.
            if(targetValue>100 || targetValue<1)
            {
                print(string.Format(" the value targetValue is : {0}", targetValue));
                targetValue = buildValue(Random.Range(1,100));
            }

            targetText.text = targetValue.ToString();

            //初始化计步器
            numChangeValue = 0;

            //重置按钮
            resetButton.onClick.AddListener(reset);
        }


        void Update2()
        {

            //计时器部分
            if (timerValue > 0)
            {
                timerValue -= Time.deltaTime;
                timerText.text = timerValue > 0 ? timerValue.ToString("F2") : "00:00";
            }else
            {
                Fail();
            }


        }


        /// <summary>
        /// 按下按钮
        /// </summary>
        /// <param name="inputNum"></param>
        public void onButtonClick(int inputNum)
        {

            //如果文本转换后的字符已经完成，当重置
            if (!changeStringValue.Contains("_"))
            {
                // Once all four slots hold digits, the next press starts a new number instead of
                // appending.
                changeStringValue = "____";
                numChangeValue = 0;
            }

            //正常不断转换
            int index = changeStringValue.LastIndexOf("_");
            // Removing the last underscore and then inserting at index 3 fills digits from the
            // right, shifting earlier digits left. Digits 5, 7 and 2 produce "___5", then "__57",
            // then "_572".
            changeStringValue = changeStringValue.Remove(index, 1);
            changeStringValue = changeStringValue.Insert(3, inputNum.ToString());

            //计算当前值
            if (numChangeValue == 0) { numChangeValue = inputNum; }
            else { numChangeValue = 10 * numChangeValue + inputNum;}

            //更新转换后的字符文本
            changeStringText.text = changeStringValue;
            // The check runs after every digit, so a partial entry that happens to match already
            // wins.
            calcCurrentValue();
        }

        /// <summary>
        /// 计算当前值是否符合目标值
        /// </summary>
        private void calcCurrentValue()
        {
            // currentValue is rebuilt from the whole number typed so far. Up to four digits means
            // inputs of 0 to 9999.
            currentValue = buildValue(numChangeValue);
            currentText.text = currentValue.ToString();
            //成功则更新值
            if(targetValue == currentValue)
            {   
                print("success");
                Success();
            }
        }
        /// <summary>
        /// 生成对应值
        /// </summary>
        private int buildValue(int inputValue)
        {   
            int currValue =0;
            switch(currentOperate)
            {
                case "+":
                    // Integer division truncates throughout. With an input of 50, "+" gives 75,
                    // "-" gives 26, "*" gives 99 and "/" gives 112.
                    currValue = (100 + inputValue)/2;
                    break;
                case "-":
                    currValue = inputValue/2 +1;
                    break;
                case "*":
                    currValue = inputValue * 2 - 1;
                    break;
                case "/":
                    currValue = (inputValue+1) *2 +10;
                    break;
            }
            // Any string other than the four handled operators yields 0.
            return currValue;
        }
        /// <summary>
        /// 按下重置按钮
        /// </summary>
        private void reset(){
            // Only the input is cleared; currentValue and its text keep their last value.
            changeStringValue = "____";
            numChangeValue = 0;
            changeStringText.text = changeStringValue;
        }

        /// <summary>
        /// 失败
        /// </summary>
        public void Fail()
        {
            Debug.Log("fail");
            LevelsManager.instance.onLevelFail(targetValue, currentValue);
        }

        /// <summary>
        /// 成功方法
        /// </summary>
        public void Success()
        {
            Debug.Log("success");
            LevelsManager.instance.onLevelFinish(targetValue);
        }
    }
}
