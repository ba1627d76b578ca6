/*
 * Spreads the magnet power-up duration evenly across the listed magnet objects. One is destroyed
 * each interval until none remain. For example, a 10 second duration with 4 magnets destroys one
 * every 2.5 seconds. The level comes from the shop item.
 */
using System.Collections;
using BloomixQuest.App;
using BloomixQuest.Configuration;
using CytaVan.Core;
using UnityEngine;
using System.Collections.Generic;

public sealed class MagnetEffectBehaviour : MonoBehaviour {

  #region fields

  [SerializeField]
  private  List<GameObject> _magnets = new List<GameObject>();
  #endregion

  private void Start()
  {      
    StartCoroutine(EffectBehaviour(MonoSingleton<GameConfiguration>.Instance.PowerUpsConfigManager.GetPowerUpParams(PowerUpType.Magnet,
    MonoSingleton<AppController>.Instance.Model.ShopModel.GetPowerUpItemByType(PowerUpType.Magnet).Level).durationTime / _magnets.Count));
  }

  private IEnumerator EffectBehaviour(float time)
  {
    // Waiting comes before each removal, so the last magnet disappears exactly at the full
    // duration.
    while (_magnets.Count != 0)
    {
      yield return new WaitForSeconds(time);

      Destroy(_magnets[0]);

      _magnets.RemoveAt(0);
    }
  }
}
