using UnityEngine;

namespace CytaVan.Game
{
	/// <summary>
	/// Base of a level's game controller (the boss battle's).
	/// </summary>
	public abstract class BaseGameController : MonoBehaviour
	{
	}
}
