/*
 * Sets every non-null listed material's render queue to its group's value, then destroys this
 * component.
 */
using UnityEngine;

public class RenderQueueSorter : MonoBehaviour
{
	[System.Serializable]
	public class QueueGroup
	{
		public int queue;
		public Material[] materials;
	}
	
	public QueueGroup[] queueGroups;
	
	static bool queuesSet = false;
	
	void Awake()
	{
		if (queuesSet)
		{
			Destroy(this);
			return;
		}
		
		for (int i = 0; i < queueGroups.Length; i++)
		{
			QueueGroup q = queueGroups[i];
			
			for (int j = 0; j < q.materials.Length; j++)
			{
				if (q.materials[j] != null)
				{
					// This changes the material itself, so every renderer sharing it is affected.
					q.materials[j].renderQueue = q.queue;
				}
			}
		}
		
		Destroy(this);
	}
}
