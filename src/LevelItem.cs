using UnityEngine;
using UnityEngine.UI;

public class LevelItem : MonoBehaviour
{	
	/// <summary>
	/// 等级
	/// </summary>
	public int level;
	public bool isValid;
	public Text levelText;
	public GameObject validBg;
	public GameObject invalidBg;
	public GameObject nextLevelFlag;

	void Start()
	{
		
	}

	/// <summary>
	/// 初始化游戏按钮
	/// </summary>
	/// <param name="level"></param>
	/// <param name="isValid"></param>
	public void init(int level, bool isValid)
	{
		this.level = level;
		this.isValid = isValid;
		levelText.text = level.ToString();
	}

	/// <summary>
	/// 是否完成
	/// </summary>
	/// <param name="isFinish"></param>
	public void isFinishStyle(bool isFinish){
		// Each branch only activates its background, so calling it with both values leaves both
		// visible.
		if(isFinish)
		{
            validBg.SetActive(true);
			levelText.color = Color.white;
		}else{
            invalidBg.SetActive(true);
			levelText.color = Color.black;
		}
	}

	/// <summary>
	/// 下一关
	/// </summary>
	public void nextLevelStyle(){
		nextLevelFlag.SetActive(true);
	}

	public void nextLevel()
	{

	}

	/// <summary>
	/// 点击进入游戏
	/// </summary>
	public void onItemClick(){
		// Invalid items ignore clicks and never reach Main.
		if(!isValid)
		{
			return;
		}
        Main.instance.onLevelClick(level);
	}
}
