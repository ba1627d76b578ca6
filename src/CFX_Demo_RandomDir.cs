/*
 * On Awake, sets a random rotation once, picking each Euler angle independently between the
 * matching min and max components.
 */
using System;
using UnityEngine;

public class CFX_Demo_RandomDir : MonoBehaviour
{
    public Vector3 min = new Vector3(0,0,0);
    public Vector3 max = new Vector3(0,360,0);
    
    void Awake()
    {
        transform.eulerAngles = new Vector3(UnityEngine.Random.Range(min.x, max.x), UnityEngine.Random.Range(min.y, max.y), UnityEngine.Random.Range(min.z, max.z));
    }
}
