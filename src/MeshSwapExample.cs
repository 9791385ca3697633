/*
 * On Awake, spawns the low-poly prefab here on iPhone and the high-poly prefab everywhere else.
 */
using UnityEngine;

public class MeshSwapExample : MonoBehaviour
{
	public GameObject highPolyObject;
	public GameObject lowPolyObject;
	
	void Awake()
	{
		if (Platforms.platform == Platform.iPhone)
		{
			Instantiate(lowPolyObject, transform.position, Quaternion.identity);
		}
		else
		{
			Instantiate(highPolyObject, transform.position, Quaternion.identity);
		}
	}
}
