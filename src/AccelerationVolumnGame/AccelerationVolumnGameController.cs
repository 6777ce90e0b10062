/*
 * Runs a game where an acceleration slider drives a speed, and the speed moves a volume slider on
 * each physics step. Start picks a random target and caches the slider midpoints. FixedUpdate
 * turns the volume into a score and stops once the player wins.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
namespace AccelerationVolumnGame
{
    public class AccelerationVolumnGameController : MonoBehaviour
    {
        public Slider accelerationSlider;
        public Slider speedSlider;
        public Slider volumnSlider;
        public Text TargetScoreText;
        public Text ScoreText;
        public Text AccelerationText;
        public Text SpeedText;
        public Text VolumnText;
        private int targetScore, score;
        private float acceleration, speed, volumn, speedMidValue, accelerationMidValue;
        private bool isWin;

        void Start()
        {

            InitUI();
            // The integer Range excludes its upper bound, so targets run from 1 to 100.
            targetScore = UnityEngine.Random.Range(1, 101);
            TargetScoreText.text = targetScore.ToString();
            ScoreText.text = "0";
            // Each midpoint stands for zero. For example, a maxValue of 10 gives 5, so a slider
            // value of 7 means +2.
            speedMidValue = speedSlider.maxValue / 2;
            accelerationMidValue = accelerationSlider.maxValue / 2;

        }

        public void InitUI()
        {
            SystemLanguage systemLanguage = GlobalGameConfigure.getSystemLanguage();
            switch (systemLanguage)
            {
                //Chinese operations
                case SystemLanguage.Chinese:
                    AccelerationText.text = "加速";
                    SpeedText.text = "速度";
                    VolumnText.text = "音量";
                    break;
                case SystemLanguage.English:
                    AccelerationText.text = "Boost";
                    SpeedText.text = "Speed";
                    VolumnText.text = "Volumn";
                    break;
                default:
                    break;
            }
        }

        // Update is called once per frame
        void Update()
        {

        }

        void FixedUpdate()
        {
            if (isWin)
                return;
            speed += acceleration;
            volumn += speed;
            // The clamp keeps speed + speedMidValue within 0 to maxValue when it is written to the
            // speed slider.
            if (speed > speedMidValue)
                speed = speedMidValue;
            else if (speed < -speedMidValue)
                speed = -speedMidValue;
            if (volumn > volumnSlider.maxValue)
                volumn = volumnSlider.maxValue;
            else if (volumn < volumnSlider.minValue)
                volumn = volumnSlider.minValue;
            speedSlider.value = speed + speedMidValue;
            volumnSlider.value = volumn;
            // The score is the volume as a truncated percentage of the maximum. For example, 37.9
            // out of 100 gives 37.
            score = (int)(volumnSlider.value / volumnSlider.maxValue * 100);
            ScoreText.text = score.ToString();
            // The exact score alone is not enough: speed must also be within 0.4 of zero, so
            // racing past the target does not win.
            if (score == targetScore && speed > -0.4f && speed < 0.4f)
            {


                isWin = true;
                LevelsManager.instance.onLevelFinish(targetScore);
            }
        }

        public void AccelerationChange()
        {
            // Values above the midpoint speed up, and values below it slow down.
            acceleration = accelerationSlider.value - accelerationMidValue;
            speed += acceleration;

        }
    }
}
