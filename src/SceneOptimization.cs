/*
 * Statically batches the meshes under this object once, when it awakes.
 */
using UnityEngine;

public class SceneOptimization : MonoBehaviour
{
	void Awake()
	{
	    StaticBatchingUtility.Combine(this.gameObject);
	}
}
