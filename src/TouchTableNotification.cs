/*
 * Flashes the Image on its own object. PlayAnim shows it and fades its alpha from 1 to 0 over 0.3
 * s, then disables it. Reset stops the fade and hides it at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class TouchTableNotification : MonoBehaviour
{
	private Image MaskImage => GetComponent<Image>();

	public void PlayAnim()
	{
		LeanTween.cancel(gameObject);
		MaskImage.enabled = true;
		LeanTween.value(gameObject, (float alpha) =>
		{
			MaskImage.color = new Color(MaskImage.color.r, MaskImage.color.g, MaskImage.color.b, alpha);
		}, 1f, 0f, 0.3f).setOnComplete(() =>
		{
			MaskImage.enabled = false;
		});
	}

	public void Reset()
	{
		LeanTween.cancel(gameObject);
		MaskImage.enabled = false;
	}

	public void SetMaskColor(Color color)
	{
		MaskImage.color = color;
	}
}
