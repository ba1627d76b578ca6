/*
 * Publishes its GameObject statically on Awake; the last awakened instance wins.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/HUD Root")]
public class HUDRoot : MonoBehaviour
{
    static public GameObject go;
    
    void Awake() 
    { 
        go = gameObject; 
    }
}
