/*
 * Builds an endless scrolling scene from four layers (woods, ivy, hills, clouds) and removes
 * pieces that have left the screen. Each layer chains from its last piece: while a marker on that
 * piece is left of the camera's right edge, another prefab is placed at one of the last piece's
 * spawn-point children. Update first fills each layer to the right edge, then culls pieces whose
 * "end" marker is past the left edge. Every prefab must have the named spawn-point children and an
 * "end" child, and hills also need a "start" child.
 */
using UnityEngine;
using System.Collections;

public class SpawnController : MonoBehaviour {
	/// <summary>
	/// Each piece must have child transforms with these four names. One is picked at random to
	/// place the next piece.
	/// </summary>
	private static string[] comSpawnPointNames = {"spawnPointFar", "spawnPointNear", "spawnPointHigh", "spawnPointLow"};
	public float minHillHight;
	public float maxHillHight;
	public float minWoodHight;
	public float maxWoodHight;
	public float minIvyHight;
	public float maxIvyHight;
	public float minCloudHight;
	public float maxCloudHight;
	
	public GameObject BananaSpawn;
	/// <summary>
	/// Inspector-set prefab pools for each layer; each pool needs at least one entry.
	/// </summary>
	public GameObject[] Hills;
	public GameObject[] Clouds;
	public GameObject[] Woods;
	public GameObject[] Ivys;
	/// <summary>
	/// These start as scene objects and track the newest piece of each layer. The starting objects
	/// are never added to the gened lists, so culling never removes them.
	/// </summary>
	public GameObject lastWood;
	public GameObject lastHill;
	public GameObject lastClound;
	public GameObject lastIvy;
	private Camera  cam;
	/// <summary>
	/// Pieces spawned at runtime for each layer. DestroyUnVisible replaces each list with its
	/// survivors.
	/// </summary>
	private ArrayList genedWoods = new ArrayList();
	private ArrayList genedHills = new ArrayList();
	private ArrayList genedClounds = new ArrayList();
	private ArrayList genedIvys = new ArrayList();
	// Use this for initialization
	void Start () {
		cam = GameObject.FindWithTag("MainCamera").camera;
		// A fixed seed makes the random choices repeat the same way on every run.
		Random.seed = 2;
		SpawnWood();
		SpawnIvy();
		SpawnHill();
		SpawnCloud();
	}
	void SpawnCloud() {
		// Keeps adding clouds until the last cloud's "end" marker reaches the camera's right edge.
		// This can add several pieces in one frame, for example after a jump in camera position.
		while(true) {
			Transform endPoint = lastClound.transform.Find("end");
			float endX = endPoint.position.x;
			float rightX = cam.ViewportToWorldPoint(new Vector3(1,0)).x;
			if(endX < rightX) {
				int spawnNum = comSpawnPointNames.Length;
				Transform[] spawnPoints = new Transform[spawnNum];
				for(int i=0; i<spawnNum; i++) {
					spawnPoints[i] = lastClound.transform.Find(comSpawnPointNames[i]);
				}
				// Random.Range with ints excludes the upper bound, so the index is 0 to 3.
				int spawnIndex = Random.Range(0, spawnNum);
				Transform spawnPoint = spawnPoints[spawnIndex];
	
				int cloudIndex = Random.Range(0, Clouds.Length);
				GameObject clound = Clouds[cloudIndex];
				GameObject newClound = Instantiate(clound, spawnPoint.position, spawnPoint.rotation) as GameObject;
				newClound.name = clound.name;
				newClound.transform.parent = lastClound.transform.parent;
				// Height is clamped to the min–max band. The jitter added afterwards can take a
				// cloud up to 0.2 outside that band.
				if(newClound.transform.position.y < minCloudHight)
					newClound.transform.position = new Vector3(newClound.transform.position.x, minCloudHight, newClound.transform.position.z);
				if(newClound.transform.position.y > maxCloudHight)
					newClound.transform.position = new Vector3(newClound.transform.position.x, maxCloudHight, newClound.transform.position.z);
				
				newClound.transform.position = new Vector3(newClound.transform.position.x, newClound.transform.position.y + Random.Range(-0.2f, 0.2f), newClound.transform.position.z);
				lastClound = newClound;
				genedClounds.Add(newClound);
			} else {
				break;
			}
		}
	}
	void SpawnHill() {
		while(true) {
			Transform startPoint = lastHill.transform.Find("start");
			float startX = startPoint.position.x;
			float rightX = cam.ViewportToWorldPoint(new Vector3(1,0)).x;
			// Hills use their "start" marker, so a new hill is added as soon as the last hill's
			// start enters view rather than its end.
			if(startX < rightX) {
				int spawnNum = comSpawnPointNames.Length;
				Transform[] spawnPoints = new Transform[spawnNum];
				for(int i=0; i<spawnNum; i++) {
					spawnPoints[i] = lastHill.transform.Find(comSpawnPointNames[i]);
				}
				int spawnIndex = Random.Range(0, spawnNum);
				Transform spawnPoint = spawnPoints[spawnIndex];

				int hillIndex = Random.Range(0, Hills.Length);
				GameObject hill = Hills[hillIndex];
				GameObject newHill = Instantiate(hill, spawnPoint.position, spawnPoint.rotation) as GameObject;
				newHill.name = hill.name;
				if(newHill.transform.position.y < minHillHight)
					newHill.transform.position = new Vector3(newHill.transform.position.x, minHillHight, newHill.transform.position.z);
				if(newHill.transform.position.y > maxHillHight)
					newHill.transform.position = new Vector3(newHill.transform.position.x, maxHillHight, newHill.transform.position.z);
				// Random z jitter of up to ±0.1 varies the depth order between overlapping hills.
				newHill.transform.position = new Vector3(newHill.transform.position.x, newHill.transform.position.y, newHill.transform.position.z + Random.Range(-0.1f, 0.1f));
				// The position is already set in world space, so parenting after it does not move
				// the hill.
				newHill.transform.parent = lastHill.transform.parent;
				lastHill = newHill;
				genedHills.Add(newHill);
			} else {
				break;
			}
		}
	}
	void SpawnWood() {
		while(true) {
			Transform endPoint = lastWood.transform.Find("end");
			float endX = endPoint.position.x;
			float rightX = cam.ViewportToWorldPoint(new Vector3(1,0)).x;
			if(endX < rightX) {
				int spawnNum = comSpawnPointNames.Length;
				Transform[] spawnPoints = new Transform[spawnNum];
				for(int i=0; i<spawnNum; i++) {
					spawnPoints[i] = lastWood.transform.Find(comSpawnPointNames[i]);
				}
				int spawnIndex = Random.Range(0, spawnNum);
				Transform spawnPoint = spawnPoints[spawnIndex];
				
				int woodIndex = Random.Range(0, Woods.Length);
				GameObject wood = Woods[woodIndex];
				GameObject newWood = Instantiate(wood, spawnPoint.position, spawnPoint.rotation) as GameObject;
				newWood.name = wood.name;
				newWood.transform.parent = lastWood.transform.parent;
				if(newWood.transform.position.y < minWoodHight)
					newWood.transform.position = new Vector3(newWood.transform.position.x, minWoodHight, newWood.transform.position.z);
				if(newWood.transform.position.y > maxWoodHight)
					newWood.transform.position = new Vector3(newWood.transform.position.x, maxWoodHight, newWood.transform.position.z);
				lastWood = newWood;
				genedWoods.Add(newWood);
			} else {
				break;
			}
		}
	}
	void SpawnIvy() {
		while(true) {
			Transform endPoint = lastIvy.transform.Find("end");
			float endX = endPoint.position.x;
			float rightX = cam.ViewportToWorldPoint(new Vector3(1,0)).x;
			if(endX < rightX) {
				int spawnNum = comSpawnPointNames.Length;
				Transform[] spawnPoints = new Transform[spawnNum];
				for(int i=0; i<spawnNum; i++) {
					spawnPoints[i] = lastIvy.transform.Find(comSpawnPointNames[i]);
				}
				int spawnIndex = Random.Range(0, spawnNum);
				Transform spawnPoint = spawnPoints[spawnIndex];
				
				int ivyIndex = Random.Range(0, Ivys.Length);
				GameObject ivy = Ivys[ivyIndex];
				GameObject newIvy = Instantiate(ivy, spawnPoint.position, spawnPoint.rotation) as GameObject;
				newIvy.name = ivy.name;
				newIvy.transform.parent = lastIvy.transform.parent;
				if(newIvy.transform.position.y < minIvyHight)
					newIvy.transform.position = new Vector3(newIvy.transform.position.x, minIvyHight, newIvy.transform.position.z);
				if(newIvy.transform.position.y > maxIvyHight)
					newIvy.transform.position = new Vector3(newIvy.transform.position.x, maxIvyHight, newIvy.transform.position.z);
				lastIvy = newIvy;
				genedIvys.Add(newIvy);
			} else {
				break;
			}
		}
	}
	/// <summary>
	/// For each layer, destroys pieces whose "end" marker is left of the camera's left edge and
	/// keeps the rest in a fresh list. Rebuilding the list avoids removing items from the ArrayList
	/// while iterating over it.
	/// </summary>
	void DestroyUnVisible() {
		ArrayList temp = new ArrayList();
		foreach(GameObject wood in genedWoods) {
			Transform endPoint = wood.transform.Find("end");
			float endX = endPoint.position.x;
			float leftX = cam.ViewportToWorldPoint(new Vector3(0, 0)).x;
			if(endX < leftX) {
				Destroy(wood);
			} else {
				temp.Add(wood);
			}
		}
		genedWoods = temp;
		
		temp = new ArrayList();
		foreach(GameObject ivy in genedIvys) {
			Transform endPoint = ivy.transform.Find("end");
			float endX = endPoint.position.x;
			float leftX = cam.ViewportToWorldPoint(new Vector3(0, 0)).x;
			if(endX < leftX) {
				Destroy(ivy);
			} else {
				temp.Add(ivy);
			}
		}
		genedIvys = temp;
		
		temp = new ArrayList();
		foreach(GameObject hill in genedHills) {
			Transform endPoint = hill.transform.Find("end");
			float endX = endPoint.position.x;
			float leftX = cam.ViewportToWorldPoint(new Vector3(0, 0)).x;
			if(endX < leftX) {
				Destroy(hill);
			} else {
				temp.Add(hill);
			}
		}
		genedHills = temp;
		
		temp = new ArrayList();
		foreach(GameObject clound in genedClounds) {
			Transform endPoint = clound.transform.Find("end");
			float endX = endPoint.position.x;
			float leftX = cam.ViewportToWorldPoint(new Vector3(0, 0)).x;
			if(endX < leftX) {
				Destroy(clound);
			} else {
				temp.Add(clound);
			}
		}
		genedClounds = temp;
	}
	/// <summary>
	/// Spawning runs before culling each frame, so a newly chained piece is in place before older
	/// ones are removed.
	/// </summary>
	void Update() {
		SpawnWood();
		SpawnIvy();
		SpawnHill();
		SpawnCloud();
		DestroyUnVisible();
	}
}
