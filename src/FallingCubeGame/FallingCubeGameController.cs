/*
 * Runs a three-lane collecting level. A repeating GameLoop spawns rows of falling cubes and speeds
 * them up, and the arrow keys move the player cube between lanes. Each cube that hits the player
 * changes the score by +3, by −1, or back to zero. Reaching the random 50–100 target wins and
 * dropping below zero loses. Either outcome stops the loop work, blocks moves and halts the
 * falling cubes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FallingCubeGame
{
	public class FallingCubeGameController : MonoBehaviour {

		// 游戏赢的标志
		private bool isWin = false;	
		private bool isLose = false;

		public Text ScoreText;
		public Text TargetScoreText;

		// 下降时间间隔  
		private const float DELTA_TIME = 0.2f; 
		// 延迟时间
		private const float DELAY_TIME = 0.5f;

		// 方块刚开始下落的速度
		private const int BASE_FALLING_SPEED = 150;


		public GameObject LoopPanel;
		public GameObject volumnObj;
		public UIVolumnCube uiVolumnCube;

		// 目标得分
		private int targetScore;
		// 当前游戏得分
		private int score;
		// 游戏已经进行的时间（方便计算加速）
		private float gameLastingTime;
		// 游戏中上一个生成的下落方块
		private GameObject lastCube;
		private Vector2 CubeFallingSpeed;
		// Use this for initialization
		void Start () {
			CubeFallingSpeed = new Vector2(0, -BASE_FALLING_SPEED);

			targetScore = Random.Range(50, 101);
			TargetScoreText.text = targetScore.ToString();
			ScoreText.text = "0";
			gameLastingTime = 0f;
			// GameLoop runs every 0.2 s after a 0.5 s delay; gameLastingTime advances by the same
			// step.
			InvokeRepeating ("GameLoop", DELAY_TIME, DELTA_TIME);
		}

		void Update(){
			if (Input.GetKeyDown (KeyCode.LeftArrow)) {
				MoveToLeft ();
			} else if (Input.GetKeyDown (KeyCode.RightArrow)) {
				MoveToRight ();
			}
		}

		void GameLoop(){
			if (isWin || isLose){
				return;
			}
			// The elapsed time counts loop calls times 0.2 seconds, not real time.
			gameLastingTime += DELTA_TIME;

			GenerateFallingCube ();
			Boost ();
		}

		void Boost(){
			// The speed is reset only while the whole-second count is even, on every loop call
			// during that second. At 4 seconds the speed becomes 150 + 12 * 2 = 174 downward, and
			// it is broadcast to all cubes under LoopPanel.
			int i = (int)gameLastingTime;
			if (i % 2 == 0) {
				CubeFallingSpeed = new Vector2(0, -BASE_FALLING_SPEED - 12 * (i / 2));
				LoopPanel.BroadcastMessage ("Boost", CubeFallingSpeed);
			}
		}

		// 生成三个下落的方块
		void GenerateFallingCube(){
			// 当上一个下落方块的高度不超过300时生成新的一层方块
			// lastCube 初始为null 表示游戏开始的时候生成
			if (lastCube != null) {
				if (lastCube.transform.localPosition.y > 300) {
					return;
				}
			}

			// 三列的第一列的x坐标
			float beginX = -95;

			for (int i = 0; i < 3; i++) {
				// 1/2的概率是占位的“孔洞”
				if (Random.Range (0, 2) == 0) {
					continue;
				}
				GameObject gameObj = Instantiate (Resources.Load ("falling_cube/_Prefabs/FallingCube")) as GameObject;
				UIFallingCube.Type type = UIFallingCube.Type.DEFALUT;
				int r = UnityEngine.Random.Range (0, 100);
				// Type odds are 45% plus three, 45% minus one and 10% reset. The lanes sit at x
				// -95, 0 and 95, and cubes spawn at y 395.
				if (r < 45) {
					type = UIFallingCube.Type.PLUS_3;
				} else if (r < 90) {
					type = UIFallingCube.Type.MINUS_1;
				} else {
					type = UIFallingCube.Type.RESET;
				}
				gameObj.GetComponent<UIFallingCube> ().type = type;
				gameObj.transform.parent = LoopPanel.transform;
				gameObj.transform.localScale = new Vector3 (1, 1, 1);
				gameObj.transform.localPosition = new Vector3 (beginX + 95 * i, 395, 0);
				gameObj.GetComponent<Rigidbody2D> ().velocity = CubeFallingSpeed;
				// lastCube ends as the rightmost cube spawned in this row. A row that is all holes
				// leaves it unchanged.
				lastCube = gameObj;
			}
		}

		public void OnCubeCollision(UIFallingCube.Type type){

			// MINUS_1 at a score of 0 gives -1, which loses. RESET returns the score to 0 without
			// losing.
			if (type == UIFallingCube.Type.MINUS_1) {
				score--;
			} else if (type == UIFallingCube.Type.PLUS_3) {
				score += 3;
			} else if (type == UIFallingCube.Type.RESET) {
				score = 0; 
			}
			print ("OnCubeCollision");
			ScoreText.text = score.ToString();
			if(score < 0){
				lose ();
			}
			if(score == targetScore){
				win ();
			}
		}

		 public void MoveToLeft(){
			if (isWin || isLose) {
				return;
			}
			uiVolumnCube.MoveToLeft ();
		}
		public void MoveToRight(){
			if (isWin || isLose) {
				return;
			}
			uiVolumnCube.MoveToRight ();
		}

		public void win(){
			isWin = true;

			// A zero velocity broadcast freezes every falling cube under LoopPanel.
			LoopPanel.BroadcastMessage ("Boost", new Vector2(0, 0));
			LevelsManager.instance.onLevelFinish (targetScore);
		}

		public void lose(){
			isLose = true;
			LoopPanel.BroadcastMessage ("Boost", new Vector2(0, 0));
			LevelsManager.instance.onLevelFail (targetScore, score);
		}

	}
}
