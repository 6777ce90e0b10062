/*
 * Holds a random target from 1 to 100 and recomputes the score whenever a switch changes. The
 * static win flag is shared with the switches, which ignore clicks once it is set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BinarySwitcherGame
{
	public class BinaryGameController : MonoBehaviour {

		// 游戏赢的标志
		public static bool isWin = false;	
		public GameObject winDialog;
		public Text ScoreText;
		public Text TargetScoreText;
		// 游戏等级1-100
		private int targetScore;
		private Vector3 lastCubePos;
		private int score;

	    public UIBinarySwitcher[] switcherArray = new UIBinarySwitcher[8];

		// Use this for initialization
		void Start () {
			isWin = false;
			targetScore = Random.Range(1,101);
			TargetScoreText.text = targetScore.ToString();
			ScoreText.text = "0";
			
		}
		// Update is called once per frame
		void Update () {
			
		}	

		public void UpdateScore()
		{
			score = 0;
			for (int i = 0; i < switcherArray.Length; i++) {
				// Switch i is worth 2^(7-i). With switches 1, 2 and 7 on, the score is 64 + 32 + 1
				// = 97.
				score = score + (int)(switcherArray [i].baseCoefficient * System.Math.Pow (2, ( 7 - i)));
			}
			ScoreText.text = score.ToString();
			if(score == targetScore){
				isWin = true;
				LevelsManager.instance.onLevelFinish(targetScore);
			}
		}
	}
}
