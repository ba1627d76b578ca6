/*
 * A persistent singleton that measures the wall-clock seconds between consecutive Update calls,
 * using Time.realtimeSinceStartup.
 */
using UnityEngine;
using CytaVan.Core;

namespace CytaVan
{
	public class GameTime : DonDestroyMonoSingleton<GameTime>
	{

		float						_realTime = 0.0f;
		float						_storedTime = 0.0f;

		public GameTime()
		{

		}

		public float deltaTime
		{
			get;
			set;
		}

		public float realTime
		{
			get
			{
				return _realTime;
			}
		}

		void Start()
		{
			_storedTime = Time.realtimeSinceStartup;
		}
		
		protected override void Update()
		{
			_realTime = Time.realtimeSinceStartup - _storedTime;
			// Each reading becomes the next baseline, so readings of 10.00 and then 10.02 give
			// 0.02.
			_storedTime = Time.realtimeSinceStartup;	
		}
	}

}
