/*
 * On Start, pulses com by tweening its local scale to 1.5 and back in an endless yoyo loop.
 */
using UnityEngine;
using Holoville.HOTween;

public class XiaohuControl : MonoBehaviour {
	
	public GameObject com;

	void Start () {		
		ComGoon();				
	}
	void ComGoon () {		
			TweenParms parms = new TweenParms().AutoKill( true ).Prop("localScale",new Vector3(1.5f,1.5f,1.5f)).Ease(EaseType.Linear).Loops(-1,LoopType.Yoyo).Delay(0);		
			HOTween.To(com.transform,1,parms);		
		
	}
}
