using UnityEngine;
using BloomixQuest.Constants;

/// <summary>
/// On the player's first contact the entry gate is hidden and the exit gate shown; repeat contacts
/// set the same state again.
/// </summary>
public class TriggerCloseLoopPursuit : MonoBehaviour {
	public GameObject gateEnter;
	public GameObject gateExit;

	void OnTriggerEnter(Collider other)
	{
		// Если объект с которым сталкиваемся имеет любой другой тег нежели (на сцене не содержится других объектов с тегами)
		// то прекращаем работу метода
		if (other.gameObject.tag.CompareTo(GameConstants.playerTag) != 0)
			return;
		this.gateEnter.SetActive(false);
		this.gateExit.SetActive(true);
	}
}
