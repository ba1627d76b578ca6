using UnityEngine;

namespace BloomixQuest.Game
{
	/// <summary>
	/// The fire ball a solved Puzzle sends ahead of the player: once active it runs along the spline
	/// from passedTime at speed (spline fraction per second) until the spline's end, where it is
	/// destroyed. A PuzzleWall it reaches on the way knows it by its "PuzzleFireBall" tag, breaks,
	/// and sends it DestroySelf.
	/// </summary>
	public class PuzzleFireBall : MonoBehaviour
	{
		public Spline spline;
		public float passedTime;
		public float speed;

		public bool IsActive { get; set; }

		void Update()
		{
			if (!IsActive || spline == null)
				return;

			passedTime += speed * Time.deltaTime;
			transform.position = spline.GetPositionOnSpline(Mathf.Clamp01(passedTime));

			if (passedTime >= 1f)
				DestroySelf();
		}

		public void DestroySelf()
		{
			IsActive = false;
			Destroy(gameObject);
		}
	}
}
