/*
 * Forwards OnEnable and OnDisable to the abstract OnViewEnable and OnViewDisable of each subclass.
 */
using UnityEngine;

public abstract class BaseScene : MonoBehaviour
{
	private void OnEnable()
	{
		OnViewEnable();
	}

	private void OnDisable()
	{
		OnViewDisable();
	}

	protected abstract void OnViewEnable();

	protected abstract void OnViewDisable();
}
