/*
 * Spawns decorative clouds and drifts them across the scene. EnableClouds loads six prefabs from
 * Resources, creates a parent object named Clouds, spawns the first cloud and sets IsRunning. From
 * then on, Update adds a cloud whenever timer passes nextCloudTimer and moves every cloud along +x
 * at speed, destroying one that passes x = 200. DisableClouds destroys the spawned clouds, empties
 * both lists and stops Update. EnableClouds must run before any spawn, because SpawnCloud reads
 * SourceClouds and CloudParent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class CloudManager : MonoBehaviour
{

    /// <summary>
    /// List of clouds models 
    /// </summary>
    List<GameObject> SourceClouds;
    /// <summary>
    /// List of instantiated clouds
    /// </summary>
    List<GameObject> Clouds;
    public GameManager gameManager;
    public Map map;
    /// <summary>
    /// Seconds since the last spawn; SpawnCloud sets it back to 0.
    /// </summary>
    float timer;
    public float maxZ;
    GameObject CloudParent;
    /// <summary>
    /// Update returns at once while this is false; EnableClouds sets it and DisableClouds clears
    /// it.
    /// </summary>
    public bool IsRunning;

    private float speed = 1.5f;

    /// <summary>
    /// Spawn new cloud after this time in second
    /// </summary>
    private float nextCloudTimer = 7;

	void Start () {
    }

    public void EnableClouds()
    {
        CloudParent = new GameObject();
        CloudParent.gameObject.name = "Clouds";
        SourceClouds = new List<GameObject>();
        Debug.Log("aa");
        GameObject cloudPrefab = (GameObject)Resources.Load("Clouds/Cloud1");
        SourceClouds.Add(cloudPrefab);
        cloudPrefab = (GameObject)Resources.Load("Clouds/Cloud2");
        SourceClouds.Add(cloudPrefab);
        cloudPrefab = (GameObject)Resources.Load("Clouds/Cloud3");
        SourceClouds.Add(cloudPrefab);
        cloudPrefab = (GameObject)Resources.Load("Clouds/Cloud4");
        SourceClouds.Add(cloudPrefab);
        cloudPrefab = (GameObject)Resources.Load("Clouds/Cloud5");
        SourceClouds.Add(cloudPrefab);
        cloudPrefab = (GameObject)Resources.Load("Clouds/Cloud6");
        SourceClouds.Add(cloudPrefab);
        Clouds = new List<GameObject>();
        SpawnCloud();
        IsRunning = true;
    }

    public void DisableClouds()
    {
        // With the prefab list emptied, EnableClouds must run again to reload prefabs before more
        // clouds can spawn.
        SourceClouds = new List<GameObject>();
        if(Clouds != null)
        {
            foreach(GameObject cloud in Clouds)
            {
                Destroy(cloud);
            }
        }
        Clouds = new List<GameObject>();
        IsRunning = false;
    }
	
	void Update () {
        if (!IsRunning)
            return;
        timer += Time.deltaTime;
        // With nextCloudTimer at 7, a cloud appears on the first frame after 7 seconds, and the
        // reset inside SpawnCloud starts the next wait.
        if(timer > nextCloudTimer)
        {
            SpawnCloud();
        }
        foreach(GameObject cloud in Clouds)
        {
            Vector3 pos = cloud.transform.position;
            pos.x += speed * Time.deltaTime;
            cloud.transform.position = pos;

            // A cloud starts at x = -20, so at 1.5 units per second it needs about 147 seconds to
            // pass 200. The return ends the loop because Clouds was just changed; clouds later in
            // the list skip one frame's move.
            if(pos.x > 200)
            {
                Clouds.Remove(cloud);
                Destroy(cloud);
                return;
            }
        }
	}

    void SpawnCloud()
    {
        // Random.Range with ints excludes the upper bound, so any loaded prefab can be picked.
        int randomCloud = UnityEngine.Random.Range(0, SourceClouds.Count);
        GameObject cloud = (GameObject)Instantiate(SourceClouds[randomCloud]);
        Vector3 pos = new Vector3(-20, 15, 0);
        pos.z = UnityEngine.Random.Range(0, maxZ);
        cloud.transform.position = pos;
        cloud.transform.parent = CloudParent.transform;
        Clouds.Add(cloud);
        timer = 0;
    }
}
