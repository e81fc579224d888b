/*
 * Holds the game's clips and one AudioSource. PlaySfx plays a clip over whatever that source is
 * already playing.
 */
using UnityEngine;

public class Audios : MonoBehaviour
{
	public AudioSource AudioSource;
	public AudioClip PingPongEnemy;
	public AudioClip PingPongPlayer;
	public AudioClip ManAUseForce;
	public AudioClip Lose;
	public AudioClip AfterLose;

	public void PlaySfx(AudioClip clip)
	{
		AudioSource.PlayOneShot(clip);
	}
}
