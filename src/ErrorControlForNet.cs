/*
 * Wrong-tap feedback tied to LevelNet1_GameControl. Outside Level_Editor and before the round
 * ends, it plays the wrong sound and shows errorIcon at the cursor with z set to 0, removing the
 * icon after 0.5 seconds.
 */
using UnityEngine;

public class ErrorControlForNet : MonoBehaviour {
	public GameObject errorIcon;
	/// <summary>
	/// Unlike ErrorControl, this class does not look up the camera at start, so it must be set in
	/// the inspector or no icon appears.
	/// </summary>
	public Camera camera;

    LevelNet1_GameControl gameControl;
	// Use this for initialization
	void Start () {
        gameControl = FindObjectOfType<LevelNet1_GameControl>();
	}

	void OnDown()
	{
		if (Application.loadedLevelName == "Level_Editor") {
			return;
		}
        if (gameControl.isGameEnd) {
            return;
        }
        AudioClip errorSound = (AudioClip)Resources.Load("Sounds/wrong");
		if(errorSound)
		{
            SoundManager.PlaySFX(errorSound, false, 0f, float.MaxValue, float.MaxValue, new Vector3(), (SoundManager.SongCallBack)null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		}
		CreateParticle();
	}

	void CreateParticle()
	{
		if(camera)
		{
			Vector3 clickPos = camera.ScreenToWorldPoint(Input.mousePosition);

			Vector3 createPos = new Vector3(clickPos.x,clickPos.y,0);

			GameObject obj = (GameObject)GameObject.Instantiate(errorIcon, createPos, this.transform.rotation);

			GameObject.Destroy(obj,0.5f);
		}
		else
		{
			Debug.Log("not find camera");
		}
	}
}
