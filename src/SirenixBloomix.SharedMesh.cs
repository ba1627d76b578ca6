/*
 * Switches one skinned mesh renderer between three looks: Bloomix, Mythix and Sirenix. Each method
 * replaces both the material array and the shared mesh together. Calls can come in any order, and
 * the last call wins.
 */
using UnityEngine;

public class SirenixBloomix : MonoBehaviour {

  [SerializeField] private  SkinnedMeshRenderer   _skinnedMesh;

  [SerializeField] private Mesh                   _sirenixMesh;
  [SerializeField] private Material               _sirenixMaterial;

  [SerializeField] private Mesh                   _bloomixMesh;
  [SerializeField] private Material               _bloomixMaterialBody;
  [SerializeField] private Material               _bloomixMaterialWings;

  [SerializeField] private Mesh                   _mythixMesh;
  [SerializeField] private Material               _mythixMaterialBody;
  [SerializeField] private Material               _mythixMaterialWings;




  public void BloomixEnable()
  {
    // Wings come before body here, the reverse of Mythix. Each material array must follow its
    // mesh's submesh order.
    _skinnedMesh.materials = new Material[2] { _bloomixMaterialWings, _bloomixMaterialBody };
    _skinnedMesh.sharedMesh = _bloomixMesh;
  }

  public void MythixEnable()
  {
    _skinnedMesh.materials = new Material[2] {_mythixMaterialBody,_mythixMaterialWings};
    _skinnedMesh.sharedMesh = _mythixMesh;
  }

  public void SirenixEnable()
  {
    // The Sirenix mesh takes a single material.
    _skinnedMesh.materials = new Material[1] { _sirenixMaterial };
    _skinnedMesh.sharedMesh = _sirenixMesh;
  }


}
