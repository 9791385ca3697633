/*
 * A singleton created on first use. It builds the scene manager from the active configuration
 * named "Config" and attaches level progress keyed by that configuration's name.
 */
using UnityEngine;

public class GameEnvironment
{
	// singleton stuff
	static GameEnvironment instance = null;
	
	// objects
	SMSceneManager sceneManager = null;
	
	GameEnvironment()
	{	
		
		// load the scene managers and campaign on start
		sceneManager = new SMSceneManager(SMSceneConfigurationLoader.LoadActiveConfiguration("Config"));
		sceneManager.LevelProgress = new SMLevelProgress(sceneManager.ConfigurationName);
		
	}
	public static GameEnvironment Instance
	{
		get
		{
			// Not synchronized; the first caller creates the instance.
			if (instance == null)
			{
				instance = new GameEnvironment();
			}
			return instance;
		}
	}
	public SMSceneManager SceneManager
	{
		get { return sceneManager; }
	}
}
