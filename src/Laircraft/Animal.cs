/*
 * Places an animal at a random spot around its herd when it first starts, then loops between
 * idling and walking. The two coroutines hand off to each other after random waits, so one chain
 * runs per animal, and Update moves the animal only while the state is Moving.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Laircraft
{
	public class Animal : MonoBehaviour
	{

		// 
        // Public Classes
        // 
		public enum State {
			Idle,
			Moving,
			UnderAttack
		}

		// 
        // Public Fields
        // 
        [HideInInspector] public Transform transform;
        private State state;

        public float movingSpeed;  // speed when walking 
        public float runningSpeed; // speed when running
        public float minIdleTime; // minTime the animal remains idle before acting
        public float maxIdleTime; // maxTime the animal remains idle before acting
        public float minWalkTime; // minTime the animal will walk before stopping 
        public float maxWalkTime; // maxTime the animal will walk before stopping 
        public float minWanderDistance;
        public float maxWanderDistance;

        public Herd herd;

        private Vector3 targetDirection;


		// 
        // Event Functions
        // 
        private void Start()
    	{
        	// Caches the component's own transform in the public field used for every position
        	// change below.
        	transform = base.transform;
        	Initialise();
    	}

    	private void Initialise()
        {
            state = State.Idle;

        	// insideUnitCircle has length up to 1, so the start point lands at most
        	// maxWanderDistance from the herd.
        	transform.position = herd.transform.position;

            // set an initial target
            Vector2 currentDirection = Random.insideUnitCircle;
            targetDirection = new Vector3(currentDirection.x, 0, currentDirection.y);
            transform.position += targetDirection * Random.Range(minWanderDistance, maxWanderDistance);

            StartCoroutine(StartMoving());
        }

        private IEnumerator StartMoving()
        {
            yield return new WaitForSeconds(Random.Range(minIdleTime, maxIdleTime));
            // set a target direction 
            Vector2 currentDirection = Random.insideUnitCircle;
            targetDirection = new Vector3(currentDirection.x, 0, currentDirection.y);
            targetDirection = herd.transform.position + targetDirection * Random.Range(minWanderDistance, maxWanderDistance);
            // Turns the target point into a unit direction from the current position, e.g. target
            // (3,0,4) from the origin gives (0.6,0,0.8); if the two points coincide the direction
            // is zero and the animal stands still.
            targetDirection = (targetDirection - transform.position).normalized;
            state = State.Moving;
            // Each state change schedules the next, so the loop runs until the object is disabled
            // or destroyed.
            StartCoroutine(StopMoving()); 
        }

        private IEnumerator StopMoving()
        {
            yield return new WaitForSeconds(Random.Range(minWalkTime, maxWalkTime));
            state = State.Idle;
            StartCoroutine(StartMoving());
        }

        public void RegisterAnimalKilled()
        {
            // Only removes the animal from the herd's list; the GameObject itself is left
            // untouched.
            herd.members.Remove(this);
        }

        private void Update()
        {
            if(state == State.Moving)
            {
                transform.position += targetDirection * movingSpeed * Time.deltaTime;
            }
        }
	}
}
