/*
 * Handles a tap on one member of a pair. If the pair is not yet taken, both members found by the
 * group number are shown, raised in sorting order and marked clicked, and a click sound plays. A
 * star then tweens to the next slot in GameControl.starsPos, and a particle spawns there when the
 * tween ends. GameControl.count is read before CheckGameEnd increments it, so the star slot and
 * the sorting order follow the number of pairs already found.
 */
using UnityEngine;
using Holoville.HOTween;

public class BicButton : MonoBehaviour {

	public GameObject starObj;
	public GameObject quanObj;
	
	public AudioClip clickSound;
	public Camera camera;

	public GameObject particlePrefb;

	public int group;
	/// <summary>
	/// Set on both members of a pair by SetOtherFalse, so later taps on either member are ignored.
	/// </summary>
	public bool isClick = false;

    GameControl gameControl;

    Vector3 starTargetPos;
	// Use this for initialization
	void Start () {
        gameControl = GameObject.Find("GameControl").GetComponent<GameControl>();
        starObj.SetActive(false);
	}

    void CreateParticle()
    {
        GameObject.Instantiate(particlePrefb, starTargetPos, this.transform.rotation);
    }

    /// <summary>
	/// Takes a TK2d Sprite object, and changes it's alpha
	/// </summary>
	void changeTK2dSpriteAlphaColor(GameObject targetObj, float value)
	{
		tk2dBaseSprite currentSprite = targetObj.GetComponent<tk2dSprite>();
		// Alpha is given on a 0 to 255 scale and divided by 255, so 255 gives 1, which is fully
		// opaque; the RGB values are kept.
		currentSprite.color = new Color(currentSprite.color.r,currentSprite.color.g,currentSprite.color.b,value/255f);
	}
	void OnDown()
	{
		if(!isClick) {
			SetOtherFalse();
			SoundManager.PlaySFX(this.clickSound, false, 0f, float.MaxValue, float.MaxValue, new Vector3(), (SoundManager.SongCallBack) (null), SoundDuckingSetting.DoNotDuck, 0f, 1f);
			starObj.SetActive(true);

            StarTo();

			gameControl.CheckGameEnd();
		}
	}

	void StarTo()
	{
		GameUtility.SetTK2dSpriteSortingOrder(starObj,30);

        // With count 0 this is starsPos[0]. The target is kept in a field so CreateParticle can
        // use it when the tween completes.
        starTargetPos = gameControl.starsPos[gameControl.count].position;

		TweenParms tp = new TweenParms();
        tp.Prop("position", starTargetPos);
        tp.Prop("localScale", new Vector3(0.8f,0.8f,0.8f));
        tp.AutoKill(true);
        tp.Ease(EaseType.Linear);
        tp.Loops(1, LoopType.Yoyo);
        tp.Delay(0);
        tp.OnComplete(CreateParticle);

        HOTween.To(starObj.transform, 0.5f, tp);
	}

	void SetOtherFalse()
	{
		GameObject leftQuanObj = GameObject.Find("quan"+group+"L");
		if(leftQuanObj)
		{
			leftQuanObj.SetActive(true);
			changeTK2dSpriteAlphaColor(leftQuanObj,255);
            GameUtility.SetTK2dSpriteSortingOrder(leftQuanObj, 10 + gameControl.count);

			leftQuanObj.GetComponent<BicButton>().isClick = true;
		}

		GameObject rightQuanObj = GameObject.Find("quan"+group+"R");
		if(rightQuanObj)
		{
			rightQuanObj.SetActive(true);
			changeTK2dSpriteAlphaColor(rightQuanObj,255);
            GameUtility.SetTK2dSpriteSortingOrder(rightQuanObj, 10 + gameControl.count);
			rightQuanObj.GetComponent<BicButton>().isClick = true;
		}
	}
}
