/*
 * Holds the inspector-set parts of one boss-battle arena node: its anchor transform, its left and
 * right neighbours, three particle systems and a trail animator. They are exposed through get-only
 * properties, so other code can read them but not replace them.
 */
using UnityEngine;

namespace BossBattle
{
    public class BattleNode : MonoBehaviour
    {
        [SerializeField]
        private Transform _node;
        [SerializeField]
        private BattleNode _right;
        [SerializeField]
        private BattleNode _left;
        [SerializeField]
        private ParticleSystem _starArea;
        [SerializeField]
        private ParticleSystem _spikes;
        [SerializeField]
        private ParticleSystem _spikesLoop;
        [SerializeField]
        private TrailAnimator _trail;

        public Transform Node { get { return _node; } }
        public BattleNode Right  { get { return _right; } }
        public BattleNode Left { get { return _left; } }
        public ParticleSystem StarArea { get { return _starArea; } }
        public ParticleSystem Spikes { get { return _spikes; } }
        public ParticleSystem SpikesLoop { get { return _spikesLoop; } }
        public TrailAnimator Trail { get { return _trail; } }
    }
}
