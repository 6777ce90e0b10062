/*
 * Runs a throw level. Holding and releasing the button launches a ball whose horizontal speed
 * grows with the hold time. The ground reports where the ball stopped through FlyingFinish, and
 * each launch replaces the previous ball. The landing x, counted from -140 at 3.8 units per point,
 * is the score. Landing within 7.2 units of the target's spot wins.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

 namespace HorizontalParabola
{
	public class HorizontalParabolaGameController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler,IPointerExitHandler {

		private GameObject ball;
		public GameObject button;
		public Text ScoreText;
		public Text TargetScoreText;

		// 游戏难度1-100
		private int targetScore;

		// Use this for initialization
		void Start () {
			button.GetComponent<UIButtonCallback> ().SetOnLongClickListener (new UIButtonCallback.OnLongClick (OnLongClickListener));
			targetScore = UnityEngine.Random.Range (1, 101);
			TargetScoreText.text = targetScore.ToString();
			ScoreText.text = "0";
		}

		private void OnLongClickListener(float lastingTime){
			Destroy(ball);
			ball = Instantiate(Resources.Load("horizontal_parabola/_Prefabs/Ball")) as GameObject;
			ball.transform.parent = this.transform.parent;
			ball.transform.position = button.transform.position;
			// Horizontal speed is 500 per second held, with a minimum of 70. A 0.5 s hold gives
			// 250, and a 0.1 s hold gives 70.
			float velocityX = 500 * lastingTime < 70? 70:500 * lastingTime;
			ball.GetComponent<Rigidbody2D>().velocity = new Vector2(velocityX, 800);
		}
		
		// Update is called once per frame
		void Update () {
		}

		void FixedUpdate(){

		}

		public void Launch(){
			
		}

		public void OnPointerDown(PointerEventData eventData){
		
		}

		public void OnPointerUp(PointerEventData eventData){
		}

		public void OnPointerExit(PointerEventData eventData){
		}

		public void FlyingFinish(Vector3 pos){
			float deltaPos = pos.x - -140 - 3.8f * targetScore;
			if (deltaPos < 7.2f && deltaPos > -7.2f) {
				ScoreText.text = targetScore.ToString ();
				win ();
			} else {
				int score = ((int)((pos.x - -140) / 3.8f)) < 0 ? 0 : (int)((pos.x - -140) / 3.8f);
				ScoreText.text = score.ToString ();
			}
		}

		public void win(){
			LevelsManager.instance.onLevelFinish (targetScore);
		}
	}
}
