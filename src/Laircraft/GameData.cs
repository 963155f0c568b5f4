/*
 * Holds the world seed; Instance is set only once Start has run.
 */
using UnityEngine;

namespace Laircraft
{
	public class GameData : MonoBehaviour
	{
		public static GameData Instance;

		public int worldSeed;

		void Start()
		{
			Instance = this;
		}
	}
}
