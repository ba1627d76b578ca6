using UnityEngine;

namespace CytaVan
{
	/// <summary>
	/// Particles of a breaking object. Kept disabled until the break starts; enabling it plays the
	/// particle systems on its object and below.
	/// </summary>
	public class DestroyEffect : MonoBehaviour
	{
		void OnEnable()
		{
			foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>(true))
				particles.Play(false);
		}
	}
}
