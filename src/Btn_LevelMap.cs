/*
 * Drives one level-map button. Start picks a lock sprite or a difficulty-colored sprite from the
 * saved begin flag, then renames and labels the button. OnClick checks the lock and the shared
 * click guard, records the level id, and loads either the named scene or the network level scene.
 */
using UnityEngine;

public class Btn_LevelMap : MonoBehaviour {
	public string levelName;
	public bool canEnter;
	public GameObject particle;	
	public AudioClip sound;
	public string strNumber="1";

	public string levelSceneDataUrl=string.Empty;
	void Start () {
		// For gameLevel Lv1 and strNumber "3" the key is "Lv1_3"; a stored 0 shows the lock
		// sprite.
		if(GameManager.Instance().GetLevelBeign(GlobalVariable.gameLevel.ToString()+"_"+strNumber)==0) {
				GameUtility.changeTK2dSpriteImage(this.gameObject,"lockBtn");
		}else{
				ChangeColor();
		}
		// LevelMapControl finds this button with GameObject.Find("btn"+n), so the name must follow
		// this pattern.
		this.gameObject.name="btn"+strNumber;		
		GameUtility.changeTK2dText(this.transform.GetChild(0).gameObject,strNumber);
			if(strNumber=="1"){
			   canEnter=true;
			   ChangeColor();
			}
	}
	
	void OnClick () {
		// A level whose flag is 0 can still be entered when canEnter is set, which Start does for
		// level 1.
		if(GameManager.Instance().GetLevelBeign(GlobalVariable.gameLevel.ToString()+"_"+strNumber)==0 && !canEnter) return;
		if(GlobalVariable.mapOfButtonHasClick)return;
		// Setting the shared flag blocks further clicks until a scene's Start resets it to false.
		GlobalVariable.mapOfButtonHasClick=true;
		GlobalVariable.current_levelId=int.Parse(strNumber);

		ChangeColor_DownState();
		// An empty URL loads the level scene directly; otherwise the name is kept in
		// current_levelName and level_Net1 loads instead.
		if( levelSceneDataUrl== string.Empty) {
			GameUtility.GoToSceneName(levelName);
		}else{
			GlobalVariable.current_levelName=levelName;
			GameUtility.GoToSceneName("level_Net1");
		}		
	}
    public void ChangeColor()
    {
        if (GlobalVariable.gameLevel == GlobalVariable.GameLevel.Lv1)
        {
            GameUtility.changeTK2dSpriteImage(this.gameObject, "lowbtn01");
        }
        else if (GlobalVariable.gameLevel == GlobalVariable.GameLevel.Lv2)
        {
            GameUtility.changeTK2dSpriteImage(this.gameObject, "midbtn01");
        }
        else
        {
            GameUtility.changeTK2dSpriteImage(this.gameObject, "hibtn01");
        }
    }
    private void ChangeColor_DownState()
    {
        if (GlobalVariable.gameLevel == GlobalVariable.GameLevel.Lv1)
        {
            GameUtility.changeTK2dSpriteImage(this.gameObject, "lowbtn02");
        }
        else if (GlobalVariable.gameLevel == GlobalVariable.GameLevel.Lv2)
        {
            GameUtility.changeTK2dSpriteImage(this.gameObject, "midbtn02");
        }
        else
        {
            GameUtility.changeTK2dSpriteImage(this.gameObject, "hibtn02");
        }
    }

	/// <summary>
	/// Only a level whose flag is 1 gets recolored, with a particle and sound.
	/// </summary>
	void CallLevelTip () {		
		if(GameManager.Instance().GetLevelBeign(GlobalVariable.gameLevel.ToString()+"_"+strNumber)==1){
			ChangeColor();
            Instantiate(particle,transform.position,transform.rotation);
			SoundManager.PlaySFX(sound);
		}
	}
    
}
