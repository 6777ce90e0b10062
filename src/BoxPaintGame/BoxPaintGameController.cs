/*
 * Builds a 10 by 40 grid of paint cells from a prefab and tracks how much of it has been
 * blackened. Each cell turned black calls AddScore, and the pointer touching the danger border
 * calls GameFail. The target is a random percentage from 50 to 100. The static win and lose flags
 * let the cells stop reacting once the level ends.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BoxPaintGame
{
	public class BoxPaintGameController : MonoBehaviour {

		public Text ScoreText;
		public Text TargetScoreText;
		
		// 游戏等级1-100
		private int targetScore = 0;
		// 当前得分
		private int score = 0;

		public static bool isWin;
		public static bool isLose;

		//布局行列数
		private const int ROW = 10;
		private const int COLUMN = 40;

		//黑色方块的个数
		private int blackCubeCount = 0;

		private UIPaintCube[] paintCubes = new UIPaintCube[ROW*COLUMN];

		void Awake()
		{
		}

		// Use this for initialization
		void Start () {

			isWin = false;
			isLose = false;

			targetScore = UnityEngine.Random.Range (50, 101);

			TargetScoreText.text = targetScore.ToString();
			ScoreText.text = "0";
			GameObject prefab = Instantiate(Resources.Load ("box_paint/_Prefabs/PaintCube")) as GameObject;
			for(int i = 0; i < paintCubes.Length; i ++)
			{
				//生成
				int row = i % COLUMN;
				int column = i / COLUMN;
				GameObject cube = GameObject.Instantiate(prefab);
				cube.transform.parent = this.transform.parent;
				cube.transform.localPosition = new Vector3(-200 + row*10,150 - column*10, 0);
				paintCubes[i]= cube.GetComponent<UIPaintCube>();
			}
			
		}
		
		// Update is called once per frame
		void Update () {

		}

		public void Reset()
		{
			for(int i = 0; i < paintCubes.Length; i ++)
			{
				paintCubes[i].Reset();
			}
		}

		public void AddScore()
		{
			blackCubeCount++;
			// The score is an integer percent: 123 black cells of 400 give 30.
			score = 100 * blackCubeCount / (ROW*COLUMN);
			ScoreText.text = score.ToString ();
			if (score == targetScore) 
			{
				isWin = true;
				LevelsManager.instance.onLevelFinish (targetScore);
			}
		}

		public void GameFail(){		
			// Once the level has been won or lost, later border touches report nothing.
			if (isWin || isLose) {
				return;
			}
			isLose = true;
			LevelsManager.instance.onLevelFail (targetScore, score);
		}
	}
}
