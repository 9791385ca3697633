/*
 * Fades a tk2d text mesh and all of its descendants in, out or back and forth forever with an
 * iTween value tween. Unlike the sprite version, the text is hidden in Start, not Awake. Start
 * then picks a fade-in if BeginChangeFaceIn is set, otherwise the endless ping-pong if
 * CanFadeInOut is set. iTween calls OnUpdateTween by name on each step.
 */
using UnityEngine;

public class FadeChangeTextControl : MonoBehaviour 
{

	public float fadeInTime 			= 0.6f;
	public float fadeOutTime 			= 0.6f;
	public float delayInTime 			= 0.0f;
	public float delayOutTime 			= 0.0f;
	
	public bool BeginChangeFaceIn 		= false;
	public bool CanFadeInOut 			= false;
	
	private tk2dTextMesh main;
	
	void Awake () 
	{
		main = gameObject.GetComponent<tk2dTextMesh>();
	}
	
	void Start()
	{
		// Zeroed here rather than in Awake, so the text keeps its own alpha until this object's
		// Start runs.
		if(main)main.color = new Color (main.color.r, main.color.g, main.color.b, 0f);
		if(BeginChangeFaceIn)FadeIn();
		else if(CanFadeInOut)FadeInOut();
		
	}
	
	void setAlphaHalf()
	{
		if(main)main.color = new Color (main.color.r, main.color.g, main.color.b, 0.8f);
	}
	
	public void SetAlphaZero()
	{
		if(main)main.color = new Color (main.color.r, main.color.g, main.color.b, 0f);
	}
	
	public void SetNotAlphaZero()
	{
		if(main)main.color = new Color (main.color.r, main.color.g, main.color.b, 1f);
	}
	
	public void FadeIn () 
	{
			// includeChildren is off because ChangeAlphaColor walks the children itself.
			iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", fadeInTime, "delay", delayInTime,"includeChildren",false, "easetype", "linear", "onupdate", "OnUpdateTween", "looptype", "none"));
		
	}

	public void FadeOut()
	{
			iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", fadeOutTime, "delay", delayOutTime,"includeChildren",false, "easetype", "linear", "onupdate", "OnUpdateTween", "looptype", "none"));
		
	}
	
	void OnUpdateTween (float value) 
	{
		ChangeAlphaColor(gameObject, value);
	}
	
	/// <summary>
	/// Sets alpha on g's text mesh if present, then recurses into each child. Children of objects
	/// without a text mesh are still reached.
	/// </summary>
	void ChangeAlphaColor(GameObject g, float value)
	{
		tk2dTextMesh main = g.GetComponent<tk2dTextMesh>();
		if (main)	main.color = new Color (main.color.r, main.color.g, main.color.b, value);
		
		foreach (Transform child in g.transform)
		{
			ChangeAlphaColor(child.gameObject, value);
		}
	}
	
	public void FadeInOut () 
	{
			// Pingpong never ends; each leg lasts fadeInTime.
			iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", fadeInTime, "delay", delayInTime,"includeChildren",false, "easetype", "linear", "onupdate", "OnUpdateTween", "looptype", "pingpong"));
		
	}
}
