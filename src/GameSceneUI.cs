/*
 * Drives the game screen for GameScene: it fades the left and right hit buttons in and out,
 * darkens a pressed button and returns it to its resting height, and toggles the finger hint,
 * touch blocker, end group and title. The button fades are tweens on this component's own object,
 * so every show or hide first cancels the one before it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameSceneUI : MonoBehaviour
{
	#region SceneReference
	public GameScene GameScene;
	public Image HitLeftBtnImage;
	public Image HitRightBtnImage;
	public GameObject FingerTouch;
	public GameObject TouchBlocker;
	public GameObject EndGroup;
	public GameObject Title;
	#endregion

	public int leantweenLeftBtnClickID;
	public int leantweenRightBtnClickID;
	private float leftBtnY;
	private float rightBtnY;

	private void Awake()
	{
		// Resting heights are read once here, so the button images must be assigned before this
		// component wakes. The Up handlers tween back to these heights.
		leftBtnY = HitLeftBtnImage.rectTransform.localPosition.y;
		rightBtnY = HitRightBtnImage.rectTransform.localPosition.y;
	}

	/// <summary>
	/// The only way a stage starts: the finger hint goes and the scene starts the game.
	/// </summary>
	public void Retry()
	{
		HideFingerTouch();
		GameScene.StartGame();
	}

	public void Home_TitleAnimation()
	{
		Title.SetActive(true);
		// Starts from zero so the easeOutBack tween grows past full size and then settles at 1.
		Title.transform.localScale = new Vector3(0f, 0f, 0f);
		LeanTween.scale(Title, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
	}

	public void ShowFingerTouch()
	{
		FingerTouch.SetActive(true);
	}

	public void HideFingerTouch()
	{
		FingerTouch.SetActive(false);
	}

	public void BlockTouch()
	{
		TouchBlocker.SetActive(true);
	}

	public void EnableTouch()
	{
		TouchBlocker.SetActive(false);
	}

	public void ShowEndGroup()
	{
		EndGroup.SetActive(true);
	}

	#region GameScene_Btn
	public void GameScene_ShowRightLeftBtn(float time)
	{
		// Cancelling first stops a running manual hide from completing and disabling the images
		// right after they were shown.
		LeanTween.cancel(gameObject);
		HitLeftBtnImage.enabled = true;
		HitRightBtnImage.enabled = true;
		LeanTween.value(gameObject, SetBtnAlpha, 0f, 1f, time);
	}

	public void GameScene_HideRightLeftBtnImmidiatly()
	{
		LeanTween.cancel(gameObject);
		HitLeftBtnImage.enabled = false;
		HitRightBtnImage.enabled = false;
	}

	public void GameScene_HideRightLeftBtnManually()
	{
		LeanTween.cancel(gameObject);
		// Fades from the current alpha rather than from 1, so hiding mid-fade does not jump. The
		// images are disabled only when the fade completes.
		LeanTween.value(gameObject, SetBtnAlpha, HitLeftBtnImage.color.a, 0f, 0.2f).setOnComplete(GameScene_HideRightLeftBtnImmidiatly);
	}

	public void GameScene_OnHitLeftBtnClick()
	{
		SetBtnBrightness(HitLeftBtnImage, 0.7f);
	}

	public void GameScene_OnHitRightBtnClick()
	{
		SetBtnBrightness(HitRightBtnImage, 0.7f);
	}

	public void GameScene_OnHitLeftBtnUp()
	{
		SetBtnBrightness(HitLeftBtnImage, 1f);
		// Cancelling the previous return tween by id keeps two moves from competing over Y when
		// the button is released twice quickly.
		LeanTween.cancel(leantweenLeftBtnClickID);
		leantweenLeftBtnClickID = LeanTween.moveLocalY(HitLeftBtnImage.gameObject, leftBtnY, 0.05f).id;
	}

	public void GameScene_OnHitRightBtnUp()
	{
		SetBtnBrightness(HitRightBtnImage, 1f);
		LeanTween.cancel(leantweenRightBtnClickID);
		leantweenRightBtnClickID = LeanTween.moveLocalY(HitRightBtnImage.gameObject, rightBtnY, 0.05f).id;
	}

	private void SetBtnAlpha(float alpha)
	{
		HitLeftBtnImage.color.a = alpha;
		HitRightBtnImage.color.a = alpha;
	}

	private void SetBtnBrightness(Image btnImage, float brightness)
	{
		// Keeps the current alpha, so a press during a fade leaves the fade's value. 0.7 darkens
		// and 1 restores.
		btnImage.color = new Color(brightness, brightness, brightness, btnImage.color.a);
	}
	#endregion
}
