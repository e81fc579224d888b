using System;
using UnityEngine;

public class OGAnimation
{
	public static readonly OGAnimation Instance = new OGAnimation();

	/// <summary>
	/// Shakes the object sideways around where it stands, fading out over the time, then puts it back.
	/// </summary>
	public void Shake(GameObject target, float time, float strength, bool isLoop)
	{
		Vector3 origin = target.transform.localPosition;
		LeanTween.value(target, (float t) =>
		{
			target.transform.localPosition = origin + new Vector3(MathF.Sin(t * 8f * MathF.PI) * strength * 20f * (1f - t), 0f, 0f);
		}, 0f, 1f, time).setOnComplete(() =>
		{
			target.transform.localPosition = origin;
			if (isLoop)
			{
				Shake(target, time, strength, isLoop);
			}
		});
	}
}
