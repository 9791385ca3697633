/*
 * Spawns a single config-loading object from a prefab, starts its data load and keeps it alive
 * across scene loads.
 */
using UnityEngine;

public class AppConfigDataControl : MonoBehaviour 
{
    /// <summary>
    /// Static, so it outlives scene changes; once set, every later Start skips creating another
    /// loader.
    /// </summary>
    public static bool IsHaveappConfigItem = false;
	
	public GameObject appConfigItemPrefab;
	private GameObject clone;
	
	void Start () 
	{
        if(!IsHaveappConfigItem)
        {
          	clone = (GameObject)Instantiate(appConfigItemPrefab,transform.position,transform.rotation);
			clone.name = "AppConfigDataItem";
			IsHaveappConfigItem = true;
          
			LoadAppConfig loadAppConfigScript= clone.GetComponent<LoadAppConfig>();
			loadAppConfigScript.WebDataInit();
			DontDestroyOnLoad(clone);
        }
        else
        {
        }
	}
	
}
