/*
 * Snaps a horizontal ScrollRect so that, after a drag, the nearest item settles at the scroll
 * rect's local origin. Start widens the content from its GridLayoutGroup cell size, spacing and
 * padding. The drag handlers flip isEndDrag; after release, a release faster than 300 arms
 * hasVelocityUp, and once inertia falls back between 5 and 300 onOnCenterScrollViewScroll stops
 * the scroll and tweens to the closest item. Slow releases are instead centered by a one-second
 * coroutine. moveAniBegin blocks a second centering until the tween completes or a new drag
 * starts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
/**
 * 用于onCenter的scrollView
 * 用于scrollview标签页应用
 */
public class OnCenterScrollView : MonoBehaviour ,IEndDragHandler,IBeginDragHandler{
	private ScrollRect scrollRect;
	private Transform contentTransform;
	public float padding;//左右边界padding大小
	public const float targetVelocity = 300f;//放手速度大小的阀值，当放手的速度大小小于此阀值时，滚动会自动停到一个item正中央
	private bool hasVelocityUp = false;//速度超过targetVelocity那么设置为true，然后再放慢至阀值速度将目标置于中心
	/// <summary>
	/// True while a centering tween runs; cleared by onCenterToItemFinish, both on tween completion
	/// and at drag start.
	/// </summary>
	private bool moveAniBegin = false;
	public bool isEndDrag = false;
	void Start () {
		scrollRect = GetComponent<ScrollRect> ();
		contentTransform = scrollRect.content;
		resetContentWidth ();
	}
	public void resetContentWidth(){
		GridLayoutGroup grid = contentTransform.GetComponent<GridLayoutGroup>();
		var viewWidth = grid.cellSize.x;
		var cellSpace = grid.spacing.x;
		RectTransform rt = contentTransform.GetComponent<RectTransform> ();
		// A non-positive padding defaults to one cell width.
		if (padding <= 0) {
			padding = viewWidth;
		}
		// Example: 5 cells of width 200 with spacing 10 and padding 0 give 200*5 + 200 + 4*10 =
		// 1240.
		rt.sizeDelta = new Vector2 (viewWidth * contentTransform.GetChildCount () + padding + (contentTransform.GetChildCount () - 1) * cellSpace,rt.rect.height);
	}

	public void CenterToItem(RectTransform targetRectTransform)
	{
		// Forces layout so item positions are current before they are read.
		Canvas.ForceUpdateCanvases();
		Vector2 a = scrollRect.transform.InverseTransformPoint(contentTransform.GetComponent<RectTransform>().position);
		Vector2 b = scrollRect.transform.InverseTransformPoint(targetRectTransform.position);
		// c is the content's pivot measured from the target, both in the scroll rect's local
		// space; used as the content's anchoredPosition it aims to bring the target to that
		// space's origin, the same point findBestItemRectTransform measures from.
		Vector2 c = a - b;

		Hashtable args = new Hashtable ();
		// The tween is named so OnBeginDrag can stop it; iTween calls updateCenterItem each frame
		// with the interpolated Vector2, and easeOutBack overshoots slightly before settling.
		args.Add ("name","updateCenterItemAni");
		args.Add ("from",contentTransform.GetComponent<RectTransform> ().anchoredPosition);
		args.Add ("to",c);
		args.Add ("easetype","easeOutBack");
		args.Add ("time",0.5f);
		args.Add ("onupdate","updateCenterItem");
		args.Add ("oncomplete","onCenterToItemFinish");
		args.Add ("onupdatetarget",gameObject);
		iTween.ValueTo (gameObject,args);
	}
	public void updateCenterItem(Vector2 position){
		contentTransform.GetComponent<RectTransform> ().anchoredPosition = position;
	}
	public void onCenterToItemFinish(){
		moveAniBegin = false;
	}
	public void centerToFirst(){
		Canvas.ForceUpdateCanvases();
		RectTransform targetRectTransform = contentTransform.GetChild (0).GetComponent<RectTransform> ();
		Vector2 a = scrollRect.transform.InverseTransformPoint(contentTransform.GetComponent<RectTransform>().position);
		Vector2 b = scrollRect.transform.InverseTransformPoint(targetRectTransform.position);
		Vector2 c = a - b;
		contentTransform.GetComponent<RectTransform> ().anchoredPosition = c ;
	}
	public void centerTo(int index){
		Canvas.ForceUpdateCanvases();
		// Same offset as CenterToItem but applied at once with no tween; an index outside the
		// children makes GetChild throw.
		RectTransform targetRectTransform = contentTransform.GetChild (index).GetComponent<RectTransform> ();
		Vector2 a = scrollRect.transform.InverseTransformPoint(contentTransform.GetComponent<RectTransform>().position);
		Vector2 b = scrollRect.transform.InverseTransformPoint(targetRectTransform.position);
		Vector2 c = a - b;
		contentTransform.GetComponent<RectTransform> ().anchoredPosition = c ;
	}
	public void onOnCenterScrollViewScroll(Vector2 position){
		// Centering is skipped while a tween runs or while the finger is still down.
		if (moveAniBegin)
			return;
		if (!isEndDrag) {
			return;
		}
		Vector2 originVelocity = GetComponent<ScrollRect> ().velocity;
		//放手后速度大于targetVelocity 或者 速度超过阀值targetVelocity后已慢下，那么滚动保持着，滚动到某个位置后自动到正中
		if (hasVelocityUp && Vector2.Distance(Vector2.zero,originVelocity) > 5 && Vector2.Distance(Vector2.zero,originVelocity) < targetVelocity) {
			GetComponent<ScrollRect> ().velocity = Vector2.zero;
			CenterToItem (findBestItemRectTransform ());
			hasVelocityUp = false;
			moveAniBegin = true;
		}
		// Arming checks only the horizontal component, while the slowdown test above uses the full
		// speed.
		if (Mathf.Abs(originVelocity.x) > targetVelocity) {
			hasVelocityUp = true;
		}
	}
	public IEnumerator scrollSlowCheck(){
		yield return new WaitForSeconds (1.0f);
		float velocity = Vector2.Distance(Vector2.zero,GetComponent<ScrollRect> ().velocity);
		// Slow releases never arm hasVelocityUp, so this delayed check is what centers them, unless
		// the list was grabbed again.
		if (isEndDrag && velocity < targetVelocity && !hasVelocityUp) {
			CenterToItem (findBestItemRectTransform ());
			moveAniBegin = true;
		}
	}

	private RectTransform findBestItemRectTransform(){
		// Starts at 9999, so an item is chosen only if it lies closer than that to the origin;
		// otherwise null is returned.
		float minDistance = 9999;
		RectTransform bestItemRectTransform = null;
		for (int i = 0; i < contentTransform.childCount; i++) {
			RectTransform itemRectTransform = contentTransform.GetChild (i).GetComponent<RectTransform> ();
			Vector2 c = scrollRect.transform.InverseTransformPoint(itemRectTransform.position);
			float distance = Vector2.Distance(Vector2.zero,c);
			if (distance < minDistance) {
				minDistance = distance;
				bestItemRectTransform = itemRectTransform;
			}
		}
		return bestItemRectTransform;
	}
	public void OnBeginDrag(PointerEventData eventData)
	{
		try{
			iTween.StopByName("updateCenterItemAni");
		}catch(System.Exception){
		}
		// Cleared directly so a halted tween cannot leave later scroll checks blocked.
		onCenterToItemFinish ();
		isEndDrag = false;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		isEndDrag = true;
		// Each release starts its own one-second check.
		StartCoroutine(scrollSlowCheck ());
	}
}
