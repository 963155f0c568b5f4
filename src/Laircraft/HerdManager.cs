/*
 * Queues herd spawn requests under a lock and builds them on the next Update. Each queued herd
 * gets its own herd object under the chunk plus inactive animal instances that only start moving
 * once the herd enables them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Laircraft
{
	public class HerdManager : MonoBehaviour 
	{
		public static HerdManager Instance;

		public Animal[] animalPrefabs;

		public int HerdSeed = 1447577;
		
		/// <summary>
		/// Guards the four parallel lists so queueing and draining never interleave; index i in
		/// each list describes the same herd.
		/// </summary>
		private object threadLock = new object();

		private List<Vector3> spawnPositions = new List<Vector3>();

		private List<AnimalTypes> animalTypes = new List<AnimalTypes>();
		private List<int> herdSizes = new List<int>();

		private List<Chunk> chunks = new List<Chunk>();

		void Start()
		{
			Instance = this;
		}

		public void Generate(int x, int y, int z, Chunk chunk, AnimalTypes animal, int herdSize)
		{
			lock(threadLock)
			{
				spawnPositions.Add(new Vector3(x, y, z));
				// save as chunk to be generated later
				animalTypes.Add(animal);
				herdSizes.Add(herdSize);
				chunks.Add(chunk);
			}
		}

		// spawn the herds
		void Update()
		{
			lock(threadLock)
			{
				for(int i = 0; i < spawnPositions.Count; i++)
				{
					// Reseeds Unity's shared random state per chunk, e.g. worldSeed 10 with
					// indices 2 and 3 gives (20 + 30) * 1447577 = 72378850; swapped indices give
					// the same seed.
					Random.InitState((GameData.Instance.worldSeed * chunks[i].indexX + GameData.Instance.worldSeed*chunks[i].indexZ) * HerdSeed);
					SpawnHerd(chunks[i], animalTypes[i], herdSizes[i], spawnPositions[i]);
				}

				// All four lists are cleared together so they stay the same length.
				spawnPositions.Clear();
				animalTypes.Clear();
				herdSizes.Clear();
				chunks.Clear();
			}
		}



		private void SpawnHerd(Chunk chunk, AnimalTypes animal, int count, Vector3 position)
		{
			GameObject temp = new GameObject();
			// attach a herd component 
			temp.AddComponent<Herd>();
			temp.name = animal.ToString() + " Herd";
			temp.transform.SetParent(chunk.transform);
			temp.transform.localPosition = position;
			Herd herd = temp.GetComponent<Herd>();
			herd.animalType = animal;
			// Marks the herd so that a later EnableAnimals call activates the inactive members.
			herd.membersDisabled = true;
			chunk.herds.Add(herd);
			herd.chunk = chunk;

			// spawn the animals within the herd
			for(int i = 0; i < count; i++)
			{
				temp = GameObject.Instantiate(animalPrefabs[(int)animal].gameObject);
				// add the animal to the herd
				herd.AddNewMember(temp.GetComponent<Animal>());
				temp.transform.SetParent(chunk.transform);
				// Deactivating the animal defers its Start, so Initialise runs only when the herd
				// enables it.
				temp.SetActive(false);
			}
		}
	}
}
