using UnityEngine;

namespace CytaVan.Core.Motion {
	/// <summary>
	/// Scale motion.
	/// </summary>
	public class ScaleMotion : BaseMotion {

		/// <summary>
		/// End scale.
		/// </summary>
		[SerializeField]
		private Vector3 _targetScale;

		/// <summary>
		/// Start scale.
		/// </summary>
		private Vector3 _baseScale;

		/// <summary>
		/// Sets the end scale.
		/// </summary>
		public Vector3 TargetScale
		{
			set 
			{
				_targetScale = value;
			}
		}

		/// <summary>
		/// Gets the base scale.
		/// </summary>
		public Vector3 BaseScale
		{
			get 
			{
				return _baseScale;
			}
		}

		/// <summary>
		/// Creat this instance.
		/// </summary>
		protected override void OnCreate() {
			base.OnCreate ();

			// The base scale is taken at creation, so every pass measures from the scale the
			// object was created with.
			_baseScale = Transform.localScale;
		}

		/// <summary>
		/// Process the motion.
		/// </summary>
		protected override void OnMotion() {
			// Same pass pattern as MoveMotion: even passes go toward the target, and odd passes
			// return only when looping.
			if (Iteration % 2 == 0) {
				Transform.localScale = Vector3.Lerp(_baseScale, _targetScale, CurrentTime / Time);
			}
			else if (Loop) {
				Transform.localScale = Vector3.Lerp(_targetScale, _baseScale, CurrentTime / Time);
			}
		}
	}

}
