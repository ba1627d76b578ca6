/*
 * Base class for items on the track. Each item caches a ground position and a fly position 1.9
 * units higher, and the static CrystalUp and CrystalDown move every SplineItem in the scene
 * between them. StartBaseTween spins the mesh, or the item itself when no mesh is set, a full turn
 * around Y forever. By default a trigger contact hides the item.
 */
using UnityEngine;
using Holoville.HOTween;
using BloomixQuest.App;
using BloomixQuest.Domain.Game.UI;

public class SplineItem : MonoBehaviour {
    [SerializeField] protected Transform _meshTransform;

    private int _rotationTime;
    private int _rotationDelay;
    [HideInInspector] public Vector3 positionGround;
    [HideInInspector] public Vector3 positionFly;
    private Tweener baseTween;

    protected void StartBaseTween()
    {
        // Random.Range with ints excludes the maximum, so a turn always takes 4 seconds and starts
        // after a 0 to 3 second delay.
        _rotationTime = Random.Range(4, 5);
        _rotationDelay = Random.Range(0, 4);
		baseTween = HOTween.To((_meshTransform != null) ? _meshTransform : transform, _rotationTime, new TweenParms()
            .Loops(-1)
            .Prop("localRotation", new Vector3(0, 360, 0), true)
            .Ease(EaseType.Linear)
            .Delay(_rotationDelay)
        );
    }

    protected void StopBaseTween()
    {
        if (baseTween != null)
        {
            HOTween.Kill(baseTween);
        }
    }

    protected virtual void OnTriggerEnter(Collider other)
    {
        gameObject.SetActive(false);
    }

    protected virtual void ProceedOnPosition()
    {
        positionGround = transform.position;
        positionFly = new Vector3(transform.position.x, transform.position.y + 1.9f, transform.position.z);
		// Items start at fly height only while the player flies and the level is not Pursuit.
		if (CommonFacade.Instance.View.PlayerController.Model.IsFlight) 
		{
			if (AppController.Instance.GetCurrentGameLevel ().Type != LevelType.Pursuit)
			                                transform.position = positionFly;
		}
    }

    public static void CrystalUp()
    {
        // FindObjectsOfType returns only active objects, so disabled items keep their position.
        var allObjects = FindObjectsOfType(typeof(SplineItem)) as SplineItem[];
        foreach (var splineItem in allObjects)
        {
            splineItem.gameObject.transform.position = splineItem.positionFly;
        }
    }

    public static void CrystalDown()
    {
        var allObjects = FindObjectsOfType(typeof(SplineItem)) as SplineItem[];
        foreach (var splineItem in allObjects)
        {
            splineItem.gameObject.transform.position = splineItem.positionGround;
        }
    }
}
