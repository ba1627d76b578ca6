/*
 * Drives a five-headed fire boss. Each head shoots a tweened projectile when its animation event
 * fires, and heads die in a fixed order as HP falls past four percentage thresholds. TakingDamage
 * is the hub: it applies damage by attack type, turns remaining HP into a whole percent, kills
 * heads through CheckAliveHeads and, at 60 percent or below, flags the hydra for lowering.
 * StartAttacking applies the lowering in the next attack phase, and _aliveHeads decides which
 * heads can still fire.
 */
using System;
using System.Collections.Generic;
using BloomixQuest.UI.Game.BossBattle;
using Holoville.HOTween;
using UnityEngine;

namespace BloomixQuest.Game.BossBattle
{
    public class BBFireHydra : BossBehaviour
    {
        public enum HeadName
        {
            None,
            Left,
            Right,
            BackLeft,
            BackRight,
            Center
        }

        private const string kDeathHeadLeft = "DeathHeadLeft";
        private const string kDeathHeadRight = "DeathHeadRight";
        private const string kDeathHeadBackLeft = "DeathHeadBackLeft";
        private const string kDeathHeadBackRight = "DeathHeadBackRight";
        private const string kDeathHeadCenter = "DeathHeadCenter";
        [SerializeField]
        Transform _headLeft;
        [SerializeField]
        Transform _headRight;
        [SerializeField]
        Transform _headBackLeft;
        [SerializeField]
        Transform _headBackRight;
        [SerializeField]
        Transform _headCentral;
        [SerializeField]
        Transform _bodyCenter;
        [SerializeField]
        Transform _target;

        //для победы в бою нужно уничтожить всех кроме центральной

        [SerializeField]
        float _headLeftTime = 0.75f;

        [SerializeField]
        float _headRightTime = 0.75f;

        [SerializeField]
        float _headBackLeftTime = 0.75f;

        [SerializeField]
        float _headBackRightTime = 0.75f;

        [SerializeField]
        float _headCentralTime = 0.75f;

        //hp percent
        [SerializeField]
        int hpPercentPart1 = 80;
        //hp percent
        [SerializeField]
        int hpPercentPart2 = 60;
        //hp percent
        [SerializeField]
        int hpPercentPart3 = 40;
        //hp percent
        [SerializeField]
        int hpPercentPart4 = 20;

        /// <summary>
        /// Read from the end by CheckAliveHeads and GetCurrentAttackedHead, so it needs at least
        /// five entries or an index goes negative and throws; with the default order heads die
        /// BackLeft, BackRight, Right, then Left, and Center stays last.
        /// </summary>
        [SerializeField]
        List<HeadName> _headsAttackOrder = new List<HeadName>()
        {
            HeadName.BackLeft,
            HeadName.BackRight,
            HeadName.Right,
            HeadName.Left,
            HeadName.Center
        };

        ParticleSystem _currentDamageEffect;
        Vector3 _hydraAttackPosition;
        /// <summary>
        /// Set by TakingDamage and consumed by StartAttacking, so lowering waits for the next
        /// attack phase instead of happening mid-hit.
        /// </summary>
        bool _isFireHydraNeedLow;
        /// <summary>
        /// Set in LowerFireHydra and never cleared here, so the hydra is lowered at most once.
        /// </summary>
        bool _isFireHydraLow;
        List<Transform> _aliveHeads = new List<Transform>();
        
        public bool IsFireHydraLow { get { return _isFireHydraLow; } }
        
        protected override void SelfStart()
        {
            _aliveHeads.Add(_headLeft);
            _aliveHeads.Add(_headRight);
            _aliveHeads.Add(_headBackLeft);
            _aliveHeads.Add(_headBackRight);
            _aliveHeads.Add(_headCentral);
        }

        /// <summary>
        /// Uses the target's x and z but the animator's own height, so the boss turns only around
        /// the vertical axis instead of tilting.
        /// </summary>
        protected override void SelfUpdate()
        {
            // всегда смотрим на игрока
            _boss.LookAt(new Vector3(_lookAtTarget.position.x,
            _animator.transform.position.y, _lookAtTarget.position.z));
        }

        /// <summary>
        /// Each coroutine starts only while its started flag is clear, so repeated calls do not
        /// stack attack loops or countdowns.
        /// </summary>
        protected override void StartAttacking()
        {
            _isRest = false;
            _controller.View.ViewBossHP(false);

            if (_isFireHydraNeedLow && !_isFireHydraLow)
            {
                _isFireHydraNeedLow = false;
                LowerFireHydra();
            }

            if (!_isAttackCoroutineStarted)
            {
                _attackCoroutine = StartCoroutine(Attack());
            }

            if (!_isAttackCountdownCoroutineStarted){
                _countdownCoroutine = StartCoroutine(CountdownAttackState(UnityEngine.Random.Range(bossAttackStateIntervalMin, bossAttackStateIntervalMax)));
            }

        }

        protected override void TakingDamage(Attack recievedAttack)
        {

            // Hits after the battle reached Defeated or Completed change nothing.
            if (_model.CurrentState == BossBattleModel.State.Defeated ||
                _model.CurrentState == BossBattleModel.State.Completed)
                return;

            _isAttacking = false;

            // Super deals strong damage and starts the mini-game without the damage limit check;
            // an unknown type returns before effects, head deaths or the HP check.
            switch (recievedAttack.AttackType)
            {
                case BloomixQuest.Game.BossBattle.Attack.Type.Weak:
                    TakeWeakDamage();
                    CheckDamageLimit();
                    break;
                case BloomixQuest.Game.BossBattle.Attack.Type.Medium:
                    TakeMediumDamage();
                    CheckDamageLimit();
                    break;
                case BloomixQuest.Game.BossBattle.Attack.Type.Strong:
                    TakeStrongDamage();
                    CheckDamageLimit();
                    break;
                case BloomixQuest.Game.BossBattle.Attack.Type.Super:
                    TakeStrongDamage();
                    _model.CurrentState = BossBattleModel.State.MiniGameStarted;
                    break;
                default:
                    return;
            }

            if (_crystalsSpawnParticle != null)
            {
                _crystalsSpawnParticle.Play();
            }

            // Float conversion avoids integer division: HP 270 of 450 gives 60.0, truncated to 60,
            // which flags lowering.
            float hpPercent = System.Convert.ToSingle(HP) / System.Convert.ToSingle(bossHP) * 100f;
            // A living boss never reads as 0 percent: HP 3 of 500 is 0.6, raised to 1.
            if (hpPercent < 1f && HP > 0) hpPercent = 1f;
            int hpPercentInt = (int)hpPercent;
            if (hpPercentInt <= 60 && !_isFireHydraLow)
            {
                _isFireHydraNeedLow = true;
            }


            // Runs on every hit, so one large hit crossing several thresholds kills all heads it
            // passes at once.
            CheckAliveHeads(hpPercentInt);

            // The Completed state also makes every later hit return early.
            if (HP <= 0)
            {
                MonoLog.Log(MonoLog.Channel.Boss, "BossBattle level finish");
                _animator.SetTrigger(IsDead);
                _model.CurrentState = BossBattleModel.State.Completed;
            }
        }

        public override Transform GetAttackTarget()
        {
            return _bodyCenter;
        }

        /// <summary>
        /// Each threshold passed overwrites the choice with the next entry from the end: 50 percent
        /// passes 80 and 60 but not 40, giving index Count-3, Right in the default order.
        /// </summary>
        HeadName GetCurrentAttackedHead(int bossHPPercent)
        {
            HeadName headName = _headsAttackOrder[_headsAttackOrder.Count - 5];
            if (bossHPPercent <= hpPercentPart1)
                headName = _headsAttackOrder[_headsAttackOrder.Count - 4];
            if (bossHPPercent <= hpPercentPart2)
                headName = _headsAttackOrder[_headsAttackOrder.Count - 3];
            if (bossHPPercent <= hpPercentPart3)
                headName = _headsAttackOrder[_headsAttackOrder.Count - 2];
            if (bossHPPercent <= hpPercentPart4)
                headName = _headsAttackOrder[_headsAttackOrder.Count - 1];

            return headName;
        }

        /// <summary>
        /// Kills every head whose threshold HP has reached; at 55 percent with default settings
        /// that is BackRight (60) and BackLeft (80). The last entry is never killed here, and
        /// repeats do nothing because KillHead skips heads already removed.
        /// </summary>
        public void CheckAliveHeads(int bossHPPercent)
        {
            if (bossHPPercent <= hpPercentPart4)
            {
                var attackedHeadName = _headsAttackOrder[_headsAttackOrder.Count - 2];
                KillHead(attackedHeadName);
            }

            if (bossHPPercent <= hpPercentPart3)
            {
                var attackedHeadName = _headsAttackOrder[_headsAttackOrder.Count - 3];
                KillHead(attackedHeadName);
            }

            if (bossHPPercent <= hpPercentPart2)
            {
                var attackedHeadName = _headsAttackOrder[_headsAttackOrder.Count - 4];
                KillHead(attackedHeadName);
            }

            if (bossHPPercent <= hpPercentPart1)
            {
                var attackedHeadName = _headsAttackOrder[_headsAttackOrder.Count - 5];
                KillHead(attackedHeadName);
            }

        }

        /// <summary>
        /// The aim point is refreshed before the alive check and must be set before Fire, which
        /// reads it.
        /// </summary>
        public void OnLeftHeadAttackEvent()
        {
            _hydraAttackPosition = BossBattleFacade.Instance.Controller.View.MovingManager.GetNodePosition(0, -1000);

            if (_aliveHeads.Contains(_headLeft))
                Fire(_headLeft, _headLeftTime);
        }

        public void OnRightHeadAttackEvent()
        {
            _hydraAttackPosition = BossBattleFacade.Instance.Controller.View.MovingManager.GetNodePosition(0, -1000);

            if (_aliveHeads.Contains(_headRight))
                Fire(_headRight, _headRightTime);
        }

        /// <summary>
        /// KillHead never removes the central head, so this shot always fires.
        /// </summary>
        public void OnCentralHeadAttackEvent()
        {
            _hydraAttackPosition = BossBattleFacade.Instance.Controller.View.MovingManager.GetNodePosition(0, -1000);

            if (_aliveHeads.Contains(_headCentral))
                Fire(_headCentral, _headCentralTime);
        }

        public void OnBackLeftHeadAttackEvent()
        {
            _hydraAttackPosition = BossBattleFacade.Instance.Controller.View.MovingManager.GetNodePosition(0, -1000);

            if (_aliveHeads.Contains(_headBackLeft))
                Fire(_headBackLeft, _headBackLeftTime);
        }

        public void OnBackRightHeadAttackEvent()
        {
            _hydraAttackPosition = BossBattleFacade.Instance.Controller.View.MovingManager.GetNodePosition(0, -1000);

            if (_aliveHeads.Contains(_headBackRight))
                Fire(_headBackRight, _headBackRightTime);
        }

        /// <summary>
        /// Spawns a projectile at the head, aims it just above the target point and tweens it over
        /// flighTime to a spot 4 units beyond the target along that aim, 0.7 above it.
        /// </summary>
        void Fire(Transform from, float flighTime)
        {
            var bullet = Instantiate(_bullet, Vector3.zero, Quaternion.identity) as GameObject;
            _bullets.Add(bullet);
            bullet.transform.position = from.position;
            bullet.transform.LookAt(new Vector3(_hydraAttackPosition.x, _hydraAttackPosition.y + 1, _hydraAttackPosition.z));

            // The extra 0.1 seconds lets the tween's completion callback run while the bullet
            // still exists.
            Destroy(bullet, flighTime + 0.1f);

            var tp = new TweenParms();
            tp.Prop("position", bullet.transform.forward * 4 + new Vector3(_hydraAttackPosition.x, _hydraAttackPosition.y + 0.7f, _hydraAttackPosition.z));
            tp.Ease(EaseType.EaseInOutSine);
            tp.OnComplete(() =>
            {
                // Bullets already destroyed are dropped first, so attacking ends when the last
                // bullet in flight arrives (this one, destroyed 0.1 seconds later).
                ManageBullets();
                if (_bullets.Count == 1)
                {
                    _isAttacking = false;
                }
            });

            HOTween.To(bullet.transform, flighTime, tp);
        }

        /// <summary>
        /// The death trigger fires only when removal succeeds, so each death animation plays once;
        /// Center and None leave the list untouched.
        /// </summary>
        public void KillHead(HeadName head)
        {
            switch (head)
            {
                case HeadName.Left:
                    if (_aliveHeads.Remove(_headLeft))
                    {
                        _animator.SetTrigger(kDeathHeadLeft);
                    }
                    break;
                case HeadName.Right:
                    if (_aliveHeads.Remove(_headRight))
                    {
                        _animator.SetTrigger(kDeathHeadRight);
                    }
                    break;
                case HeadName.BackLeft:
                    if (_aliveHeads.Remove(_headBackLeft))
                    {
                        _animator.SetTrigger(kDeathHeadBackLeft);
                    }
                    break;
                case HeadName.BackRight:
                    if (_aliveHeads.Remove(_headBackRight))
                    {
                        _animator.SetTrigger(kDeathHeadBackRight);
                    }
                    break;
                case HeadName.Center:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Destroys every QuestItem under the hydra, keeping _droppedQuestItemsCount at zero or
        /// above, then sinks it 39 units over 2 seconds. Input stays blocked until
        /// MovingManager.LowerNodes finishes after the tween.
        /// </summary>
        public void LowerFireHydra()
        {
            _isFireHydraLow = true;
            var nodes = transform.GetComponentsInChildren<QuestItem>();
            foreach (var node in nodes)
            {
                Destroy(node.gameObject);
                
                if (_droppedQuestItemsCount > 0)
                {
                    _droppedQuestItemsCount--;
                }
            }
            var tp = new TweenParms();
            tp.Prop("position", new Vector3(transform.position.x, transform.position.y - 39f, transform.position.z));
            tp.Ease(EaseType.EaseInOutCubic);
            tp.OnComplete(() =>
            {
                _controller.View.MovingManager.LowerNodes( () => {_model.IsInputBlocked = false;} );
            });
            HOTween.To(transform, 2f, tp);

            _model.IsInputBlocked = true;
        }

    }
}
