/*
 * Reskins the player model to match the mission's transformation type. Bloomix and Mythix each get
 * their own two-material mesh. Any other type falls back to the default one-material mesh. Each
 * branch returns after assigning, so only one skin applies per call.
 */
using UnityEngine;
using BloomixQuest.App;
using BloomixQuest.Configuration;

public class PlayerSequenceBehaviour : MonoBehaviour {
 

  [SerializeField] private Mesh _targetMesh;
  [SerializeField] private Material _targetMaterial;

  [SerializeField] private Material _bloomixWings;
  [SerializeField] private Material _bloomixBody;
  [SerializeField] private Mesh _bloomixMesh;

  [SerializeField] private Mesh _mythixMesh;
  [SerializeField] private Material _mythixMaterialBody;
  [SerializeField] private Material _mythixMaterialWings;

  [SerializeField] private SkinnedMeshRenderer _playerSkinnedMesh;

  public void OnPlayerTransformationEvent ()
  {
   

    if (AppController.Instance.Model.MissionSetting.Transformation.Type == TransformType.Bloomix) 
    {

       // Material order must follow the mesh's submesh order. Bloomix takes wings first here,
       // while Mythix below takes body first.
       _playerSkinnedMesh.materials = new Material[2] { _bloomixWings, _bloomixBody};
       _playerSkinnedMesh.sharedMesh = _bloomixMesh;


      return;

    }

    if (AppController.Instance.Model.MissionSetting.Transformation.Type == TransformType.Mythix)
    {
      _playerSkinnedMesh.materials = new Material[2] {_mythixMaterialBody,_mythixMaterialWings };
      _playerSkinnedMesh.sharedMesh = _mythixMesh;
      return;
    }

    // This is reached for every type that is neither Bloomix nor Mythix.
    _playerSkinnedMesh.materials = new Material[1] { _targetMaterial };
    _playerSkinnedMesh.sharedMesh = _targetMesh;

  }
}
