/*
 * Holds a chunk's two grid indices and the herds generated in it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Laircraft
{
	public class Chunk : MonoBehaviour
	{
		public int indexX;
		public int indexZ;

		public List<Herd> herds = new List<Herd>();
	}
}
