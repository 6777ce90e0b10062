/*
 * Runs a launch level. The angle slider tilts the launcher button, and LaunchClick replaces any
 * previous ball with a new one fired at the slider speed and angle. The target zone where the ball
 * lands reports a score through OnBallDropToGround. A landing clamped into 1–100 that is within 2
 * of the random target wins, and the target itself is then shown as the score.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CastTargetGame
{
	public class CastTargetGameController : MonoBehaviour {

		public Slider angleSlider;
		public Slider speedSlider;

		public Text TargetScoreText;
		public Text ScoreText;

		public GameObject button;

		private GameObject ball;
		private int targetScore;

		// Use this for initialization
		void Start () {
			targetScore = UnityEngine.Random.Range (1, 101);
			TargetScoreText.text = targetScore.ToString();
			ScoreText.text = "0";
		}
		
		// Update is called once per frame
		void Update () {
			
		}

		public void OnAngleChange(){
			// The button's z rotation is 90 minus the slider angle, matching the angle measured
			// from vertical that is used at launch.
			float rotateAngle = 90 - angleSlider.value;
			Vector3 rotation = button.transform.localEulerAngles;
			rotation.z = rotateAngle;
			button.transform.localEulerAngles = rotation;
		}

		public void LaunchClick(){
			double v = speedSlider.value;
			double a = angleSlider.value;
			// The angle is measured from vertical, so sine gives the horizontal part. For example,
			// speed 100 at 30 degrees gives vx 50 and vy about 86.6.
			double vx = v * Math.Sin(a * Math.PI / 180);
			double vy = v * Math.Cos(a * Math.PI / 180);
			Destroy(ball);
			ball = Instantiate(Resources.Load("horizontal_parabola/_Prefabs/Ball")) as GameObject;
			ball.transform.parent = this.transform.parent;
			ball.transform.position = button.transform.position;
			ball.GetComponent<Rigidbody2D>().velocity = new Vector2((float)vx, (float)vy);
		}
		public void OnBallDropToGround(float score){
			int clampedScore = (int)score;
			if (score < 1) {
				clampedScore = 1;
			}else if(score > 100){
				clampedScore = 100;
			}
			if (Math.Abs (clampedScore - targetScore) <= 2) {
				ScoreText.text = targetScore.ToString();
				win();
			}else{
				ScoreText.text = clampedScore.ToString();
			}

		}
		public void win(){
			LevelsManager.instance.onLevelFinish (targetScore);
		}
	}
}
