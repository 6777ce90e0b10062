/*
 * Runs a level where the player sets an acceleration slider: each physics step adds acceleration
 * to speed and speed to volume. The level is won when the volume, as a percent of the volume
 * slider's maximum, equals a random 1–100 target while speed is near zero. Start sets the labels,
 * the target and the slider midpoints that turn the speed and acceleration sliders into signed
 * values, and FixedUpdate integrates, clamps and scores until a win stops it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AccelerationVolumeGame
{
	public class AccelerationVolumeGameController : MonoBehaviour {

		public Slider accelerationSlider;
		public Slider speedSlider;
		public Slider volumeSlider;

		public Text TargetScoreText;
		public Text ScoreText;

		public Text AccelerationText;
		public Text SpeedText;
		public Text volumeText;

		private int targetScore;
		private int score;

		private float acceleration;
		private float speed;
		private float volume;

		private float speedMidValue;
		private float accelerationMidValue;

		private bool isWin;

		// Use this for initialization
		void Start () {
			InitUI ();
			targetScore = Random.Range (1, 101);
			TargetScoreText.text = targetScore.ToString();
			ScoreText.text = "0";

			// The midpoints make slider values signed: with maxValue 10, a value of 7 means +2 and
			// a value of 3 means -2.
			speedMidValue = speedSlider.maxValue / 2 ;
			accelerationMidValue = accelerationSlider.maxValue / 2;
		}

		public void InitUI(){
			SystemLanguage systemlanguage = GlobalGameConfigure.getSystemLanguage ();

			if (systemlanguage == SystemLanguage.Chinese) {

				AccelerationText.text = "加速";
				SpeedText.text = "速度";
				volumeText.text = "音量";

			} else if (systemlanguage == SystemLanguage.English) {
				AccelerationText.text = "Boost";
				SpeedText.text = "Speed";
				volumeText.text = "Volume";
			}
		}
		
		// Update is called once per frame
		void Update () {
		}

		void FixedUpdate(){
			if (isWin)
			{
				return;
			}
			speed += acceleration;
			// Volume is advanced with this step's speed before that speed is clamped below.
			volume += speed;
			if (speed > speedMidValue) {
				speed = speedMidValue;
			} else if (speed < -speedMidValue) {
				speed = -speedMidValue;
			}
			if (volume > volumeSlider.maxValue) {
				volume = volumeSlider.maxValue;
			} else if (volume < volumeSlider.minValue) {
				volume = volumeSlider.minValue;
			}
			speedSlider.value = speed + speedMidValue;
			volumeSlider.value = volume;
			// The score is a truncated percentage: volume 37.9 of a maximum of 100 gives 37.
			score = (int)((volumeSlider.value / volumeSlider.maxValue) * 100);
			ScoreText.text = score.ToString();
			// A win also needs the speed to be within 0.4 of zero, so the volume must be held
			// still on the target.
			if(score == targetScore && speed > -0.4f && speed < 0.4f){
				isWin = true;
				LevelsManager.instance.onLevelFinish(targetScore);
			}
		}

		public void AccelerationChange(){
			acceleration = accelerationSlider.value - accelerationMidValue;
			speed += acceleration;
		}
	}
}
