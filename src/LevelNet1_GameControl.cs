/*
 * Runs a round of a net level. InitData must be called once needCount is set and before any pair
 * is found: it picks the background sprite, shows the last needCount star markers and builds
 * starsPos from them, which BicButtonForNet indexes by count. CheckGameEnd counts found pairs and
 * schedules the award, the level unlock and the page advance. A repeating one-second tick and
 * ShowHelpTip highlight the first unclicked entry of quanRight.
 */
using UnityEngine;

public class LevelNet1_GameControl : MonoBehaviour {

	/// <summary>
	/// Each entry must carry a BicButtonForNet, because the hint code reads its isClick and
	/// particlePrefb.
	/// </summary>
	public GameObject[] quanRight;
	public GameObject awardObject;
	public GameObject bgObject;

	public int needCount;
	public int count;

    public GameObject[] starInitObjects;
    public Transform[] starsPos;

    public bool isGameEnd;

    int timeCount = 0;
	// Use this for initialization
	void Start () {
		InvokeRepeating("TimeCountAdd", 1f, 1f);
	}

    void ChangeTK2dSpriteImage(GameObject targetObj, string imageName)
    {
        tk2dTiledSprite mTiledSprite = targetObj.GetComponent<tk2dTiledSprite>();
        // The sprite id is looked up by name in the tiled sprite's collection, then
        // MakePixelPerfect resizes the sprite to the image's pixel size.
        int num = mTiledSprite.GetSpriteIdByName(imageName);
        mTiledSprite.spriteId = num;
        mTiledSprite.MakePixelPerfect();
    }

    public void InitData()
    {
        if (GlobalVariable.gameLevel == GlobalVariable.GameLevel.Lv1)
        {
            // In Lv1, a level needing more than one pair gets a different background from a
            // single-pair level.
            if (needCount > 1)
            {
                ChangeTK2dSpriteImage(bgObject, "level200-bgx");
            }
            else
            {
                ChangeTK2dSpriteImage(bgObject, "level100-bgx");
            }
        }
        else if (GlobalVariable.gameLevel == GlobalVariable.GameLevel.Lv2)
        {
            ChangeTK2dSpriteImage(bgObject, "level300-bgx");
        }
        else
        {
            ChangeTK2dSpriteImage(bgObject, "level400-bgx");
        }

        //隐藏所有的星星
        foreach (GameObject one in starInitObjects)
        {
            one.SetActive(false);
        }

        //开启所需星星数量
        for (int j = starInitObjects.Length - 1; j >= starInitObjects.Length - needCount; j--)
        {
            starInitObjects[j].SetActive(true);
        }

        //计算相应的位置
        starsPos = new Transform[needCount];
        // starsPos lists the shown markers in ascending order. With 5 markers and needCount 3 it
        // holds markers 2, 3 and 4, so the first star goes to marker 2.
        int starIdx = starInitObjects.Length - needCount;
        for (int i = 0; i < needCount; i++)
        {
            starsPos[i] = starInitObjects[starIdx].transform;
            starIdx++;
        }
    }

	void PlayGuiderSound()
	{
		AudioClip gameStartSound = (AudioClip)Resources.Load("Sounds/MA/gameStart");
		if(gameStartSound)
		{
            SoundManager.PlaySFX(gameStartSound, false, 0f, float.MaxValue, float.MaxValue, new Vector3(), (SoundManager.SongCallBack)null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		}
	}
	public bool CheckGameEnd()
	{
        bool flag = false;
        // Each found pair restarts the idle count. Unlike in GameControl, the tick is not
        // cancelled here; its hints only target buttons not yet clicked.
        timeCount = 0;
        count++;
        if (count == needCount)
        {
            isGameEnd = true;
            Invoke("ShowAwardObject", 1.3f);
			flag = true;
        }
		return flag;
	}
	
	void ShowAwardObject()
	{
		awardObject.SetActive(true);

        int totleCount = 0;
        if (GlobalVariable.gameLevel == GlobalVariable.GameLevel.Lv1)
        {
            totleCount = GlobalVariable.Lv1_Count;
		}
        else if (GlobalVariable.gameLevel == GlobalVariable.GameLevel.Lv2)
        {
            totleCount = GlobalVariable.Lv2_Count;
		}
        else
        {
            totleCount = GlobalVariable.Lv3_Count;
		}

        //当前关卡=最后一关
        if (GlobalVariable.current_levelId == totleCount)
        {
			Debug.Log("nothing");
        }
        else
        {
			//存新的
			string newLevelKey = GlobalVariable.gameLevel.ToString() + "_" + (GlobalVariable.current_levelId + 1);

			int nextLevelBegin = GameManager.Instance().GetLevelBeign(newLevelKey);
			//新的没开启
			if (nextLevelBegin == 0)
			{
				GameManager.Instance().SaveLevelBeign(newLevelKey, 1);
            }

            //设置最新的页数
            if (GlobalVariable.current_levelId % 16 == 0)
            {
                GlobalVariable.levelMap_current_page++;
            }
        }

		SayGoodSound();
	}

	void SayGoodSound()
	{
		// Range(1, 9) on integers returns 1 to 8, picking one of good1 to good8.
		int rdm = UnityEngine.Random.Range(1,9);
		AudioClip clip = (AudioClip)Resources.Load("Sounds/MA/good"+rdm);
		if(clip)
		{
            SoundManager.PlaySFX(clip, false, 0.3f, 1f, float.MaxValue, new Vector3(), (SoundManager.SongCallBack)null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		}
	}

    void TimeCountAdd()
    {
        timeCount++;
        // Hints fire on ticks 10, 11 and 12 after the last found pair. The reset after 12 makes
        // the cycle repeat every 13 seconds while no pair is found.
        if (timeCount >= 10 && timeCount < 13)
        {
            //发起动画
            for (int i = 0; i < quanRight.Length; i++)
            {
                GameObject one = quanRight[i];
                BicButtonForNet spotButton = one.GetComponent<BicButtonForNet>();
                if (!spotButton.isClick)
                {
                    Vector3 pos = one.transform.position;
                    GameObject particle = spotButton.particlePrefb;
                    GameObject.Instantiate(particle, pos, this.transform.rotation);

                    AudioClip starSound = (AudioClip)Resources.Load("Sounds/star");
                    if (starSound)
                    {
                        SoundManager.PlaySFX(starSound, false, 0f, float.MaxValue, float.MaxValue
                            , new Vector3(), (SoundManager.SongCallBack)null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
                    }

                    break;
                }
            }
        }

        if (timeCount > 12)
        {
            timeCount = 0;
        }
    }
    public void ClickBackToMap()
    {
        SoundManager.Stop();
        GameUtility.GoToSceneName("Level_Map");
    }

    public void ShowHelpTip()
    {
        for (int i = 0; i < quanRight.Length; i++)
        {
            GameObject one = quanRight[i];
            BicButtonForNet spotButton = one.GetComponent<BicButtonForNet>();
            if (!spotButton.isClick)
            {
                Vector3 pos = one.transform.position;
                GameObject particle = spotButton.particlePrefb;
                GameObject.Instantiate(particle, pos, this.transform.rotation);

                AudioClip starSound = (AudioClip)Resources.Load("Sounds/star");
                if (starSound)
                {
                    SoundManager.PlaySFX(starSound, false, 0f, float.MaxValue, float.MaxValue
                        , new Vector3(), (SoundManager.SongCallBack)null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
                }

                break;
            }
        }
    }
}
