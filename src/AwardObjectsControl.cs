/*
 * Plays a reward sequence. On Start the cat slides into place, its role animation and effect sound
 * play, and the slide's completion shows the stars. A coroutine then hides every child, optionally
 * spawns a loading prefab, and loads Level_Map.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class AwardObjectsControl : MonoBehaviour {
	public enum RoleType{
		Cat,
		Bear,
		Pig
	}

	public GameObject cat;
	public GameObject starObjects;	
	public tk2dSpriteAnimator anim;

	public AudioClip effectSound;

	public RoleType roleType;

	public GameObject nextLoadScencePrefab;
	public Transform middleCenter;

	private void Awake(){
		starObjects.SetActive(false);
	}

	void Start () {	
		CatMoveToScreen();
		anim.Play(roleType.ToString());
		SoundManager.PlaySFX(effectSound,false,0.3f,float.MaxValue,float.MaxValue);		
	}

	void CatMoveToScreen () {
		// From tweens from (0,10,0) to the cat's current position after a 0.7 s delay; its
		// completion callback drives the rest of the sequence.
		TweenParms parms = new TweenParms().Prop("position",new Vector3(0,10,0)).AutoKill( true ).Ease(EaseType.Linear).Loops(1,LoopType.Yoyo).Delay(0.7f).OnComplete(CatMoveToScreenEnd);
		HOTween.From(cat.transform,0.5f,parms);	
	}
	void CatMoveToScreenEnd () {
        starObjects.SetActive(true);
        StartCoroutine(GoToScene(1.5f));
	}
    
    IEnumerator GoToScene(float waitTime)
    {
        Debug.Log("GoToScene");
        // With the 1.5 passed in, this waits 2 s.
        yield return new WaitForSeconds(waitTime+0.5f);
				for(int i=0;i<transform.childCount;i++ )
				{
						transform.GetChild(i).gameObject.SetActive(false);
				}
		if(nextLoadScencePrefab)
		{
			GameObject nextLoadSceneObj=Instantiate(nextLoadScencePrefab,middleCenter.position,transform.rotation)as GameObject;
						yield return new WaitForSeconds(3);
						if(nextLoadSceneObj)
						{
								// GetChild(1) throws unless the spawned prefab has at least two
								// children.
								nextLoadSceneObj.transform.GetChild(1).gameObject.SetActive(false);
						}
		}
        Debug.Log("show ShowInterstitialAd");
        GameUtility.GoToSceneName("Level_Map");
    }
	
}
