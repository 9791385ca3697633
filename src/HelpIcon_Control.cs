/*
 * Forwards a help-icon click to ShowHelpTip on whichever round controller, GameControl or
 * LevelNet1_GameControl, is in the scene, and does nothing if neither is found.
 */
using UnityEngine;

public class HelpIcon_Control : MonoBehaviour {

    void OnClickForNet()
    {
        LevelNet1_GameControl controlScript = FindObjectOfType<LevelNet1_GameControl>();
        if (controlScript)
        {
            controlScript.ShowHelpTip();
        }
    }

	void OnClick()
    {
        GameControl controlScript = FindObjectOfType<GameControl>();
        if (controlScript)
        {
            controlScript.ShowHelpTip();
        }
	}
}
