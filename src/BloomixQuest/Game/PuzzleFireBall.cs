using UnityEngine;

namespace BloomixQuest.Game
{
	/// <summary>
	/// The fireball a solved puzzle fires: from the player's place on the spline (passedTime) it
	/// flies on at speed (a share of the spline per second) until the puzzle wall it hits sends
	/// DestroySelf.
	/// </summary>
	public class PuzzleFireBall : MonoBehaviour
	{
		public Spline spline;
		public float passedTime;
		public float speed;

		public bool IsActive { get; set; }

		private void Update()
		{
			if (!IsActive)
				return;

			passedTime += speed * Time.deltaTime;
			transform.position = spline.GetPositionOnSpline(passedTime);
		}

		private void DestroySelf()
		{
			Destroy(gameObject);
		}
	}
}
