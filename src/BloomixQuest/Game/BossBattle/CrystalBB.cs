/*
 * Flies a boss-battle crystal along a named iTween path while HOTween spins its inner model
 * forever and gives the object one random turn. Reaching the path end schedules destruction ten
 * seconds later, and any trigger contact plays a pickup sound and destroys it at once.
 */
using Holoville.HOTween;
using UnityEngine;

namespace BloomixQuest.Game.BossBattle
{
    public class CrystalBB : MonoBehaviour
    {
        [SerializeField] private Transform _crystal;


        public void MoveTo(string pathName, float time, iTween.EaseType easytype)
        {
            // iTween calls OnMoveComplete by name on this object when the path ends.
            iTween.MoveTo(gameObject, iTween.Hash("path", iTweenPath.GetPath(pathName), "time", time, "easetype",
                easytype, "oncomplete", "OnMoveComplete"));

            // Loops(-1) repeats the relative 360° spin with no end, and a random 0–1 s delay keeps
            // several crystals from spinning in step.
            HOTween.To(_crystal, 2f, new TweenParms().Loops(-1)
                .Prop("rotation", new Vector3(0, 360, 0), true)
                .Ease(global::Holoville.HOTween.EaseType.Linear).Delay(Random.Range(0f, 1f)));
            HOTween.To(transform, 1f, new TweenParms()
                .Prop("rotation", new Vector3(0, Random.Range(15, 300), 0), true)
                .Ease(global::Holoville.HOTween.EaseType.Linear));
        }

        private void OnMoveComplete()
        {
            Destroy(gameObject, 10f);
        }

        private void OnTriggerEnter(Collider other)
        {
            var a = SoundManager.PlaySFX("take_crystal_02");
 
            // A spatial blend of 0 plays the pickup sound as fully 2D, so its volume does not
            // depend on where the camera is.
            if (a != null)
                a.spatialBlend = 0f;

            Destroy(gameObject);
        }
    }
}
