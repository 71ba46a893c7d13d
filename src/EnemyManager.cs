/*
 * Runs the enemy waves and holds every enemy instance. A coroutine spawns timed sub-waves for each
 * wave, and each spawn either reuses a dead enemy from a per-type stack or creates a new instance.
 * Each frame, Update ticks the active enemies and rebuilds enemyRoaster, the active list searched
 * by the distance queries, while enemies keeps every instance ever created. Dead enemies come back
 * through TakeBack, which deactivates them and stacks them by enemyTypeID.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

public class EnemyManager : MonoBehaviour
{
    [HideInInspector]
	public List<EnemyController> enemies = new List<EnemyController>();

	[Header("References")]
	public List<EnemyController> enemyRoaster;

	[Header("Prefabs")]
	public GameObject botPrefab;
	public GameObject giantPrefab;
	public GameObject smokerPrefab;

	/// <summary>
	/// Keyed by enemyTypeID on return but looked up by "bot", "smoker" or "giant" when spawning, so
	/// a type is reused only when its prefab's enemyTypeID matches one of these strings.
	/// </summary>
	Dictionary<string, Stack<EnemyController>> pool;

	[Header("Positions")]
	public List<Transform> spawnPos;
	public Transform destination;
	public Targetable[] targetables;

	[Header("Waves")]
	public Text waveNbrDisplay;

	[HideInInspector]
	public int currentWave;

	///////////////////////////////////////////////////////////////////////////////
	// LIFTETIME
	private void Start()
	{
		pool = new Dictionary<string, Stack<EnemyController>>();
		enemyRoaster = new List<EnemyController>();

		currentWave = 0;

		// Invoke and the coroutine's waits run on scaled time, so pausing through timeScale also
		// halts wave progress.
		Invoke("NewWave", 3f);
	}
	private void Update()
	{

		int count = (enemies.Count);
		float deltaTime = Time.deltaTime;
		// Each enemy joins the roster before its update, so one that dies during its update stays
		// in the roster until the next frame.
		enemyRoaster.Clear();


		for (int i = 0; i < count; i++)
		{
			if (enemies[i].isActive )
			{
				enemyRoaster.Add(enemies[i]);
				enemies[i].UpdateController(deltaTime);
			}
		}
	}
	///////////////////////////////////////////////////////////////////////////////
	// NEW WAVE
	void NewWave()
	{
		currentWave++;
		waveNbrDisplay.text = "wave " + currentWave;

		StartCoroutine("Wave");
	}

	/// <summary>
	/// For example, wave 1 gives 1 sub-wave of 3 bots; wave 16 gives 10 sub-waves of 15 bots, 2
	/// smokers and 1 giant each.
	/// </summary>
	IEnumerator Wave() {
		int subWaves = Mathf.Clamp(currentWave, 0, 10);
		int botsPerWave = currentWave;
		int smokerPerWave = currentWave / 8;
		int giantsPerWave = currentWave / 12;

		
		List<Transform> entrances = GetRandomEntrances(subWaves);

		botsPerWave = Mathf.Clamp(botsPerWave, 3, 15);
		smokerPerWave = Mathf.Clamp(smokerPerWave, 0, 5);
		giantsPerWave = Mathf.Clamp(giantsPerWave, 0, 5);

		for (int i = 0; i < subWaves; i++) {
			float delay = 3f ;
			float t = 0;
			// Each group first waits 3 seconds of scaled time, so a sub-wave with smokers and
			// giants spans 9 seconds.
			while (t < delay) {
				yield return null;
				t += Time.deltaTime;
			}

			// The integer Random.Range excludes its upper bound, so Count lets every entrance be
			// picked.
			Subwave("bot", botsPerWave, entrances[UnityEngine.Random.Range(0, entrances.Count)]);
			if (smokerPerWave > 0)
			{
				t = 0;
				while (t < delay)
				{
					yield return null;
					t += Time.deltaTime;
				}
				Subwave("smoker", smokerPerWave, entrances[UnityEngine.Random.Range(0, entrances.Count)]);
			}

			if (giantsPerWave > 0)
			{			
				t = 0;
				while (t < delay)
				{
					yield return null;
					t += Time.deltaTime;
				}
				Subwave("giant", giantsPerWave, entrances[UnityEngine.Random.Range(0, entrances.Count)]);
			}

		}

		// The next wave is scheduled only when this coroutine finishes, so waves never overlap.
		if (giantsPerWave >= 1)
		{
			Invoke("NewWave", 15f);
		}
		else {
			Invoke("NewWave", 8f);
		}
	}

	/// <summary>
	/// Any id other than the three known ones spawns nothing.
	/// </summary>
	void Subwave(string enemyID, int count, Transform pos) {
		if (enemyID == "bot")
		{
			for (int i = 0; i < count; i++) {
				SpawnBot(pos);
			}
		}
		else if(enemyID == "giant")
		{
			for (int i = 0; i < count; i++)
			{
				SpawnGiant(pos);
			}
		}
		else if (enemyID == "smoker")
		{
			for (int i = 0; i < count; i++)
			{
				SpawnSmoker(pos);
			}
		}
	}

	public List<Transform> GetRandomEntrances(int count)
	{
		List<Transform> entrances = new List<Transform>();

		// The integer Random.Range excludes its upper bound, so Count lets every spawn point be
		// chosen.
		int high = spawnPos.Count;

		// Picks with replacement, so the same spawn point can appear more than once.
		for (int i = 0; i < count; i++)
		{
			entrances.Add(spawnPos[UnityEngine.Random.Range(0, high)]);
		}

		return entrances;
	}

	public void SpawnBot(Transform pos)
	{
		EnemyController controller = PoolEnemy("bot", pos);

		// Init runs on both reused and new instances, resetting health, state and speed.
		if (controller)
		{
			controller.Init(this);
		}
	}
	public void SpawnGiant(Transform pos)
	{
		EnemyController controller = PoolEnemy("giant", pos);
		if (controller)
		{
			controller.Init(this);
		}
	}
	public void SpawnSmoker(Transform pos)
	{
		EnemyController controller = PoolEnemy("smoker", pos);
		if (controller)
		{
			controller.Init(this);
		}
	}


    /// <summary>
    /// The index is ignored; every enemy heads to the single destination transform.
    /// </summary>
    public Vector3 GetWayPointPos(int idx) {
		return destination.position;
	}
    public void TakeBack(EnemyController enemyController) {
		enemyController.isActive = false;
		enemyController.gameObject.SetActive(false);
		string enemyID = enemyController.enemyTypeID;
		if (pool.ContainsKey(enemyID))
		{
			pool[enemyID].Push(enemyController);
		}
		else {
			Stack<EnemyController> st = new Stack<EnemyController>();
			st.Push(enemyController);
			pool.Add(enemyID, st);
		}
	}

	public EnemyController PoolEnemy(string id, Transform pos) {
		if (pool.ContainsKey(id)  && pool[id].Count > 0)
		{
			EnemyController ec = pool[id].Pop();
			ec.transform.position = pos.position;
			ec.transform.rotation = pos.rotation;
			ec.gameObject.SetActive(true);
			return ec;
		}
		else
		{
			if (id == "bot")
			{
				EnemyController ec = Instantiate(botPrefab, pos.position, pos.rotation).GetComponent<EnemyController>();
				// Only new instances join enemies; reused ones are already in it from when they
				// were created.
				enemies.Add(ec);
				return ec;
			}
			else if (id == "smoker")
			{
				EnemyController ec = Instantiate(smokerPrefab, pos.position, pos.rotation).GetComponent<EnemyController>();
				enemies.Add(ec);
				return ec;
			}
			else if (id == "giant")
			{
				EnemyController ec = Instantiate(giantPrefab, pos.position, pos.rotation).GetComponent<EnemyController>();
				enemies.Add(ec);
				return ec;
			}
		}


		// An unknown id with no pooled entry returns null, which the Spawn methods check.
		return null;
	}

	///////////////////////////////////////////////////////////////////////////////
	public Targetable GetNearestTargetable(Vector3 pos) {
		int nearestIdx = -1;
		float nearestDist = float.PositiveInfinity;

		int count = targetables.Length;
		for (int i = 0; i < count; i++) {
			// Squared distances keep the ordering without a square root; inactive targetables are
			// compared too, because nothing here checks whether they are active.
			float dist = (pos - targetables[i].transform.position).sqrMagnitude;
			if (dist < nearestDist) {
				nearestIdx = i;
				nearestDist = dist;
			}
		}
    
		// An empty targetables array leaves nearestIdx at -1.
		if (nearestIdx == -1) {
			return null;
		}
		return targetables[nearestIdx] ;

	}
	public EnemyController GetClosestEnemyController(Vector3 pos) {

		int nearestIdx = -1;
		float nearestDist = float.PositiveInfinity;

		// Searches only the roster, so only enemies that were active when this frame's Update ran.
		int count = enemyRoaster.Count;
		for (int i = 0; i < count; i++)
		{
			float dist = (pos - enemyRoaster[i].transform.position).sqrMagnitude;
			if (dist < nearestDist)
			{
				nearestIdx = i;
				nearestDist = dist;
			}
		}

		if (nearestIdx == -1)
		{
			return null;
		}
		return enemyRoaster[nearestIdx];
	}

	public List<EnemyController> GetEnemiesWithinRange(Vector3 pos, float radius) {

		List<EnemyController> l = new List<EnemyController>();
		float squaredRadiusThreshold = radius * radius;

		int count = enemyRoaster.Count;
		for (int i = 0; i < count; i++)
		{
			float dist = (pos - enemyRoaster[i].transform.position).sqrMagnitude;
			// The comparison is strict and uses squares: radius 5 gives a threshold of 25, so an
			// enemy exactly 5 units away is excluded.
			if (dist < squaredRadiusThreshold)
			{
				l.Add(enemyRoaster[i]);
			}
		}

		return l;
	}

	///////////////////////////////////////////////////////////////////////////////
	[ContextMenu("Fetch Targets Spots")]
	public void FetchTowerSpots() {
        // FindObjectsOfType skips inactive objects by default, so only targetables active when
        // this menu command runs are stored.
        targetables = FindObjectsOfType<Targetable>();
    }

}
