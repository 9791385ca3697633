/*
 * Reacts to a tap on a wrong spot while the GameControl round is still running. It loads and plays
 * the wrong sound from Resources and shows errorIcon at the cursor for half a second.
 */
using UnityEngine;

public class ErrorControl : MonoBehaviour {
	public GameObject errorIcon;
	public Camera camera;

    GameControl gameControl;
	// Use this for initialization
	void Start () {
		// Replaces any camera set in the inspector with the first Camera found in the scene.
		camera = FindObjectOfType<Camera>();
        GameObject controlObj = GameObject.Find("GameControl");
        if (controlObj)
        {
            gameControl = controlObj.GetComponent<GameControl>();
        }
	}

	void OnDown()
	{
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

			// Z is forced to 0, dropping the depth that ScreenToWorldPoint returns.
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
