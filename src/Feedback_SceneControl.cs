/*
 * Loads the parents' area scene: the 4:3 layout on 4:3 screens, the phone layout on any other
 * aspect ratio.
 */
using UnityEngine;

public class Feedback_SceneControl : MonoBehaviour
{

    void GoToParentsZone()
    {
        if (AspectRatios.GetAspectRatio() == AspectRatio.Aspect4by3)
        {
            GameUtility.GoToSceneName("ParentsZone");
        }
        else
        {
            GameUtility.GoToSceneName("ParentsZone-Phone");
        }
    }

}
