/*
 * Runs a round of a fixed level. Each found pair calls CheckGameEnd, which counts toward needCount
 * and restarts an idle timer. A repeating one-second TimeCountAdd tick highlights the first
 * unclicked entry of quan after ten idle seconds, and ShowHelpTip does the same on demand.
 * Reaching needCount stops the tick; 1.3 seconds later awardObject is shown, the next level is
 * unlocked through GameManager and a random good sound plays.
 */
using UnityEngine;

public class GameControl : MonoBehaviour {

	/// <summary>
	/// Each entry must carry a BicButton, because the hint code reads its isClick and
	/// particlePrefb.
	/// </summary>
	public GameObject[] quan;
	public GameObject awardObject;

	public int needCount;
	/// <summary>
	/// Pairs found so far. BicButton uses it as the index into starsPos, so starsPos needs at least
	/// needCount entries.
	/// </summary>
	public int count;

    public Transform[] starsPos;

    public bool isGameEnd;

    int timeCount = 0;

	// Use this for initialization
	void Start () {
		if(Application.loadedLevelName == "levelA_1"
		   ||Application.loadedLevelName == "levelA_2"
		   ||Application.loadedLevelName == "levelA_3"
		   ||Application.loadedLevelName == "levelA_4"
		   )
		{
			Invoke("PlayGuiderSound", 1.5f);
		}
		// The first tick comes after 1 second, then one every second until the round ends.
		InvokeRepeating("TimeCountAdd", 1f, 1f);
	}
	
	// Update is called once per frame
	void Update () {
		if(Application.platform == RuntimePlatform.Android)
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				Application.Quit();
			}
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
		// Returns true only on the call that makes count equal needCount; any later call leaves
		// count above it and returns false.
		bool flag = false;
        timeCount = 0;
        count++;
        if (count == needCount)
        {
			isGameEnd = true;

            //取消计时器
            CancelInvoke("TimeCountAdd");
		    Invoke("ShowAwardObject", 1.3f);
		    flag = true;
        }
		return flag;
	}

	void ShowAwardObject()
	{
		awardObject.SetActive(true);

        // Number of levels in the current difficulty, used to tell whether this was its last
        // level.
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
        }

		SayGoodSound();
	}

	void SayGoodSound()
	{
        // The integer Range excludes its upper bound, so rdm is 1 to 8, loading good1 to good8.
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
        // Hints fire on ticks 10, 11 and 12 after the last found pair. Tick 13 resets the count to
        // 0, so with no further taps the three hints repeat every 13 seconds.
        if (timeCount >= 10 && timeCount < 13)
        {
            //发起动画
            for (int i = 0; i < quan.Length; i++)
            {
                GameObject one = quan[i];
                BicButton spotButton = one.GetComponent<BicButton>();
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

    public void ShowHelpTip()
    {
        for (int i = 0; i < quan.Length; i++)
        {
            GameObject one = quan[i];
            BicButton spotButton = one.GetComponent<BicButton>();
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

	void ClickBackToMap()
	{
        SoundManager.Stop();
		GameUtility.GoToSceneName("Level_Map");
	}
}
