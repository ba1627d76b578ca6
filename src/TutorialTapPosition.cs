/*
 * Holds an optional object whose position the tap tutorial's pointer hand targets.
 */
using UnityEngine;

public class TutorialTapPosition : MonoBehaviour
{
    public GameObject tapPosition;
}
