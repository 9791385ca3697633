/*
 * Version of the paired tap button wired to LevelNet1_GameControl. Outside the Level_Editor scene,
 * a tap on an untaken pair reveals both members by the group number, marks them clicked and plays
 * a click sound. The star then tweens to starsPos at the current count, and a particle spawns at
 * that point when the tween ends. Here the star tweens only in position, with no scale change.
 */
using UnityEngine;
using Holoville.HOTween;

public class BicButtonForNet : MonoBehaviour {

	public GameObject starObj;
	public GameObject quanObj;
	
	public AudioClip clickSound;

	public GameObject particlePrefb;

	public int group;
	public bool isClick = false;

    LevelNet1_GameControl gameControl;

    Vector3 starTargetPos;
	// Use this for initialization
	void Start () {
        gameControl = FindObjectOfType<LevelNet1_GameControl>();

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
		currentSprite.color = new Color(currentSprite.color.r,currentSprite.color.g,currentSprite.color.b,value/255f);
	}

	void OnDown()
	{
		// In the Level_Editor scene, taps change no game state.
		if (Application.loadedLevelName == "Level_Editor") {
			return;
		}
		if(!isClick) {
			SetOtherFalse();
			SoundManager.PlaySFX(this.clickSound, false, 0f, float.MaxValue, float.MaxValue, new Vector3(), (SoundManager.SongCallBack) (null), SoundDuckingSetting.DoNotDuck, 0f, 1f);
			starObj.SetActive(true);

            // StarTo reads count before CheckGameEnd increments it; swapping these two calls would
            // send the star one slot further along.
            StarTo();
            gameControl.CheckGameEnd();
		}
	}

	void StarTo()
	{
        GameUtility.SetTK2dSpriteSortingOrder(starObj, 30);

        starTargetPos = gameControl.starsPos[gameControl.count].position;

        TweenParms tp = new TweenParms();
        tp.Prop("position", starTargetPos);
        tp.AutoKill(true);
        tp.Ease(EaseType.Linear);
        tp.Loops(1, LoopType.Yoyo);
        tp.Delay(0);
        tp.OnComplete(CreateParticle);

        HOTween.To(starObj.transform, 0.5f, tp);
	}

	void SetOtherFalse()
	{
		// With group 2 this finds quan2L and quan2R. CreateSceneDataControl gives those names to
		// the children of the second group entry only when that entry is named quan2.
		GameObject leftQuanObj = GameObject.Find("quan"+group+"L");
		if(leftQuanObj)
		{
			leftQuanObj.SetActive(true);
			changeTK2dSpriteAlphaColor(leftQuanObj,255);
            GameUtility.SetTK2dSpriteSortingOrder(leftQuanObj, 10 + gameControl.count);
			leftQuanObj.GetComponent<BicButtonForNet>().isClick = true;
		}

		GameObject rightQuanObj = GameObject.Find("quan"+group+"R");
		if(rightQuanObj)
		{
			rightQuanObj.SetActive(true);
			changeTK2dSpriteAlphaColor(rightQuanObj,255);
            GameUtility.SetTK2dSpriteSortingOrder(rightQuanObj, 10 + gameControl.count);
			rightQuanObj.GetComponent<BicButtonForNet>().isClick = true;
		}
	}
}
