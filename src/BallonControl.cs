/*
 * Pops a balloon on its first click only: plays a sound, switches to the sprite named with each
 * "1" turned into "2", then destroys it after 0.3 seconds.
 */
using UnityEngine;

public class BallonControl : MonoBehaviour
{
	
	public string ballonType;
	public AudioClip ballonPopSound;
	private bool hasClicked = false;
	void BallonClick()
	{
		if(hasClicked)return;
		
		hasClicked = true;
		SoundManager.PlaySFX(ballonPopSound);
		
		GameUtility.changeTK2dSpriteImage(gameObject,ballonType.Replace("1","2"));
		
		GameObject.Destroy(gameObject,0.3f);
	}
}
