/*
 * Groups animals under one herd object and switches its members back on once.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Laircraft
{
	public class Herd : MonoBehaviour 
	{
		public AnimalTypes animalType;
		public List<Animal> members = new List<Animal>();

		public Chunk chunk;

		[HideInInspector] public bool membersDisabled = false;

		public void AddNewMember(Animal animal)
		{
			members.Add(animal);
			animal.herd = this;
		}

		public void EnableAnimals()
		{
			// The flag makes repeat calls do nothing until something sets it back to true.
			if(membersDisabled)
			{
				for(int i = 0; i < members.Count; i++)
				{
					members[i].gameObject.SetActive(true);
				}
				membersDisabled = false;
			}
		}
	}

}
