using UnityEngine;

namespace CytaVan.Core.Motion {
	/// <summary>
	/// Plays a motion of Time seconds per pass on unscaled time, so it keeps running when timeScale
	/// is zero.
	/// </summary>
	public abstract class BaseMotion : BaseMonoBehaviour {
		
		/// <summary>
		/// Time.
		/// </summary>
		[SerializeField]
		private float _time;

		/// <summary>
		/// Loop.
		/// </summary>
		[SerializeField]
		private bool _loop;

		/// <summary>
		/// If <c>true</c> stop after one iteration.
		/// </summary>
		[SerializeField]
		private bool _playOnce;

		/// <summary>
		/// Start time.
		/// </summary>
		private float _startTime;

		private bool _finished;
		
		public float Time
		{
			get
			{
				return _time;
			}
			set
			{
				_time = value;
			}
		}
		
		public bool Loop
		{
			get
			{
				return _loop;
			}
			set
			{
				_loop = value;
			}
		}

		/// <summary>
		/// Process the motion.
		/// </summary>
		protected abstract void OnMotion();

		protected bool PlayOnce 
		{
			get
			{
				return _playOnce;
			}
		}

		protected float CurrentTime 
		{
			get
			{
				// Seconds into the current pass, from 0 to Time. For example, with Time 2 and 5 s
				// elapsed, Iteration is 2 and CurrentTime is 1. Once finished, it stays at the end of the last pass.
				if (_finished) {
					return Time;
				}
				return UnityEngine.Time.unscaledTime - _startTime - Iteration * Time;
			}
		}

		protected int Iteration 
		{
			get 
			{
				// Counts whole passes since start; Time must be above zero.
				if (_finished) {
					return Loop ? 1 : 0;
				}
				return (int) ((UnityEngine.Time.unscaledTime - _startTime) / Time);
			}
		}

		protected override void OnStart() 
		{
			base.OnStart ();

			_startTime = UnityEngine.Time.unscaledTime;
		}

		protected sealed override void OnUpdate()
		{
			base.OnUpdate ();

			if (PlayOnce) {
				// With Loop, a cycle is there and back, so play-once stops after two passes;
				// otherwise it stops after one.
				if (Loop && Iteration >= 2) {
					Finish();
					OnMotion();
				} else if (!Loop && Iteration >= 1) {
					Finish();
					OnMotion();
				}		
			}
			
			if(!_finished) {
				OnMotion();
			}
		}

		public void Finish() {
			_finished = true;
			enabled = false;
		}
		
	}

}
