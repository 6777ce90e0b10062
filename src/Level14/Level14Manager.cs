/*
 * Runs a ten-second digit recall level. Each button press fills the first blank of the pi string
 * with the pressed digit. A digit that matches the same position in the target adds 5 points; any
 * other digit reports a failure. Completing the string stops the timer and reports success, and
 * letting the timer run out reports a failure once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Level14
{
	public class Level14Manager : MonoBehaviour {

		public Text changeText;
		public string changeString;
		public string targetString;

		// 当前分数
		public Text currentValueText;
		public int myValue;

		// 时间
		public Text timerText;
		public float timerValue = 10f;

		private bool isInGame = true;

		// Use this for initialization
		void Start () {
			changeString = "Pi=3.14____________________";
			targetString = "Pi=3.1415926535897932384626";
		}
		
		// Update is called once per frame
		void Update () {
			// isInGame is cleared after a timeout or a success, which stops both the countdown and
			// the timeout report.
			if (timerValue > 0 && isInGame) {
				timerValue -= Time.deltaTime;
				timerText.text = timerValue > 0 ? timerValue.ToString ("F2") : "00:00";
			} else if (timerValue < 0 && isInGame) {
				Fail ();
				isInGame = false;
			}

		}

		public void onButtonClick(int inputNum)
		{
			// _的位置
			int currentIndex = changeString.IndexOf ("_");
			if (currentIndex < 0) {
				return;
			}
			print (string.Format (" the value currentIndex is : {0}", currentIndex));
			changeString = changeString.Remove (currentIndex, 1);
			// Example: the first press fills index 7, the first blank after "3.14". Pressing 1
			// matches the target there and gives 5 points.
			changeString = changeString.Insert (currentIndex, inputNum.ToString ());
			print (changeString);
			changeText.text = changeString;
			if (targetString [currentIndex].ToString () != inputNum.ToString ()) {
				Fail ();
			} else {
				myValue += 5;
				currentValueText.text = myValue.ToString ();
			}
			if (changeString == targetString) {
				isInGame = false;
				Success ();
			}
		}
			
		// 游戏失败
		public void Fail()
		{	
			Debug.Log ("fail");
			LevelsManager.instance.onLevelFail (100, myValue);
		}

		// 游戏成功
		public void Success()
		{
			Debug.Log ("success");
			LevelsManager.instance.onLevelFinish (100);
		}
	}
}
