/*
 * Spawns each listed prefab at this object's position and rotation when it is destroyed.
 */
using UnityEngine;

namespace ZalmeRa
{
    public class SpawnOnDeath : MonoBehaviour
    {
        public GameObject[] spawnOnDeath;

        void OnDestroy()
        {
            if (spawnOnDeath != null)
            {
                for (int i = 0; i < spawnOnDeath.Length; i++)
                {
                    GameObject.Instantiate(spawnOnDeath[i], transform.position, transform.rotation);
                }
            }
        }

        void OnApplicationQuit()
        {
            // Clearing the list stops objects destroyed at shutdown from spawning new ones.
            spawnOnDeath = null;
        }
    }
}
