using UnityEngine;

namespace CytaVan.Core.Motion {
	/// <summary>
	/// Move motion.
	/// </summary>
	public class MoveMotion : BaseMotion {

		/// <summary>
		/// Position.
		/// </summary>
		private enum Position {
			World,
			Local
		}

		/// <summary>
		/// Position.
		/// </summary>
		[SerializeField]
		private Position _position;

		/// <summary>
		/// End position.
		/// </summary>
		[SerializeField]
		private Vector3 _targetPosition;

		/// <summary>
		/// Base position.
		/// </summary>
		private Vector3 _basePosition;

		/// <summary>
		/// Velocity.
		/// </summary>
		private Vector3 _velocity;

		/// <summary>
		/// Start this instance.
		/// </summary>
		protected override void OnStart() {
			base.OnStart ();
			if (_position == Position.World) {
				// The start point is captured once, in the chosen space; _targetPosition is read
				// in that same space.
				_basePosition = Transform.position;
			}
			else if (_position == Position.Local) {
				_basePosition = Transform.localPosition;
			}
		}

		/// <summary>
		/// Process the smooth motion.
		/// </summary>
		protected override void OnMotion() {
			if (_position == Position.World) {
				// Even passes go from base to target. Odd passes return only when Loop is set;
				// otherwise they leave the object at the target, and the next even pass starts
				// again from base.
				if (Iteration % 2 == 0) {
					// CurrentTime / Time runs from 0 to 1 across a pass, e.g. 0.5 s into a 2 s
					// pass gives 0.25.
					Transform.position = Vector3.Lerp(_basePosition, _targetPosition, CurrentTime / Time);
				}
				else if (Loop) {
					Transform.position = Vector3.Lerp(_targetPosition, _basePosition, CurrentTime / Time);
				}
			}
			else if (_position == Position.Local) {
				if (Iteration % 2 == 0) {
					Transform.localPosition = Vector3.Lerp(_basePosition, _targetPosition, CurrentTime / Time);
				}
				else if (Loop) {
					Transform.localPosition = Vector3.Lerp(_targetPosition, _basePosition, CurrentTime / Time);
				}
			}
		}
	}

}
