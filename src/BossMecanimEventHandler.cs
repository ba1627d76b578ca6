using UnityEngine;

/// <summary>
/// Has no behaviour; both methods are empty.
/// </summary>
public class BossMecanimEventHandler : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
