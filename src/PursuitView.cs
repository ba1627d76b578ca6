/*
 * Holds inspector references for the pursuit sequence (a crystal prefab, the start and end cut
 * scenes and the monster sound bank) and exposes them through read-only properties.
 */
using UnityEngine;

public class PursuitView : MonoBehaviour
{
	
	[SerializeField] private GameObject _crystalPrefab;
	[SerializeField] private GameObject _cutSceneBegin;
	[SerializeField] private GameObject _cutSceneEnd;
	[SerializeField] private PursuitMonsterSoundBank _pursuitSoundBank;
	
	public GameObject CrystalPrefab
	{
		get { return _crystalPrefab; }
	}

	public GameObject CutSceneBegin
	{
		get { return _cutSceneBegin; }
	}
	
	public GameObject CutSceneEnd
	{
		get { return _cutSceneEnd; }
	}
	
	public PursuitMonsterSoundBank PursuitSoundBank
	{
		get { return _pursuitSoundBank; }
	}
}
