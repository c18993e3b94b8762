using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaterSpawner : MonoBehaviour
{
	public GameObject waterPrefab;  //the object to be spawned
	public int maxSpawnedObjects = 300; //the maximum amount of objects that could be spawned
    private int currentSpawnedObjects;  //amount of objects currently spawned
	public float spawnInterval = 0.1f;  //interval in seconds to spawn objects (only start value)
	public float spawnerWidth = 20;  
	public float spawnerHeight = -1; 
	public float blobWidth = 2;  
	private float currentX;  
	private float currentY;  
    public bool activated = true;

    void OnEnable()
    {
		if (!waterPrefab)
		{
			Debug.LogError("waterPrefab does not exist or is not a valid game object!");
			gameObject.SetActive(false);
		}
		else
		{
			StartCoroutine(SpawnCycle());
		}
    }

	IEnumerator SpawnCycle()
	{
			yield return new WaitForSeconds(spawnInterval);

            if (activated)
            {
			    SpawnWaterWave();
            }

			StartCoroutine(SpawnCycle());
	}
	
	void SpawnWaterWave()
	{
        currentY = 0;
        currentX = 0;

        //return if the total amount of spawned objects would exceed the maximum
        if (currentSpawnedObjects > maxSpawnedObjects) return;

        //spawn a row of droplets under each other
        while (currentY > spawnerHeight)
		{
            //until it reaches the right end of the spawner width
            while (currentX < spawnerWidth && currentSpawnedObjects < maxSpawnedObjects)
			{
                SimplePool.Spawn(waterPrefab, new Vector3(currentX + this.transform.position.x, currentY + this.transform.position.y, this.transform.position.z), this.transform.rotation);
                TrackSpawn();
				currentX += blobWidth;
			}
            currentY -= blobWidth;
            currentX = 0;
		}
	}

    //keep track of managed objects
    public void TrackSpawn()
    {
        currentSpawnedObjects += 1;
    }
    public void TrackDespawn()
    {
         currentSpawnedObjects -= 1;
    }

    public void ActivateWater()
    {
        activated = true;
    }
}
