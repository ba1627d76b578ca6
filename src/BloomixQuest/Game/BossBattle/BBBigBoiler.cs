/*
 * Boss variant that fires its bullets along authored paths rather than straight at a node, and
 * adds sounds to its attacks and hits. FireBullet launches one bullet at once and uses a HOTween
 * loop on the boss transform as a timer for the rest. Each bullet follows an iTween path picked
 * from the moving manager's current node and ends in OnMoveComplete, which destroys it and clears
 * the shared attacking flag. The inherited rest logic waits for the bullet list to empty before it
 * sets the model to Rest.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

namespace BloomixQuest.Game.BossBattle
{
    public class BBBigBoiler : BossBehaviour
    {
        [SerializeField]
        private Transform _attackSound;
        [SerializeField]
        private Transform _getDamageSound;
        protected override void FireBullet(int atkNumber)
        {
            if (_model.CurrentState == UI.Game.BossBattle.BossBattleModel.State.Completed || _model.CurrentState == UI.Game.BossBattle.BossBattleModel.State.Defeated)
                return;

            // Every bullet, including those spawned in the loop below, plays the attack sound
            // through the IAction component on _attackSound.
            _attackSound.GetComponent<IAction>().ActionLogic();
            GameObject obj = Instantiate(_bullet, Vector3.zero, Quaternion.identity) as GameObject;
            _bullets.Add(obj);
            obj.transform.position = bulletSpawnPoint.position;

            // The path name is the current node index plus one, with a "b" suffix. For example,
            // node 2 gives path "3b". The index is read when each bullet spawns, so each bullet
            // follows the node that is current as it leaves.
            string pathName = (UI.Game.BossBattle.BossBattleFacade.Instance.Controller.View.MovingManager.GetCurrentNodeIndex() + 1).ToString();
            // OnMoveComplete is called by name on this game object with the bullet as its
            // argument, so renaming that method silently stops the cleanup.
            iTween.MoveTo(obj, iTween.Hash("path", iTweenPath.GetPath(pathName + "b"), "time",
                bulletFlightTime, "easetype", iTween.EaseType.easeOutQuad, "oncomplete", "OnMoveComplete",
                "oncompletetarget", gameObject, "oncompleteparams", obj));

            // This tween only moves localScale toward one and serves mainly as a timer. With
            // _bulletsCount 3 it loops twice, and each finished one-second step spawns another
            // bullet. That gives three bullets in all, since the first has already left.
            TweenParms startTimer = new TweenParms();
            startTimer.Loops(_bulletsCount - 1);
            startTimer.Prop("localScale", Vector3.one);
            
            int goPointer = _controller.View.MovingManager.GetCurrentNodeIndex();

            // The callback reuses the captured obj and pathName variables and overwrites them for
            // each new bullet.
            startTimer.OnStepComplete(() =>
            {
                obj = Instantiate(_bullet, Vector3.zero, Quaternion.identity) as GameObject;
                _bullets.Add(obj);
                obj.transform.position = bulletSpawnPoint.position;
                _attackSound.GetComponent<IAction>().ActionLogic();
                pathName = (UI.Game.BossBattle.BossBattleFacade.Instance.Controller.View.MovingManager.GetCurrentNodeIndex() + 1).ToString();
                iTween.MoveTo( obj, iTween.Hash( "path", iTweenPath.GetPath( pathName + "b" ), "time",
                    (object) bulletFlightTime, "easetype", (object) iTween.EaseType.easeOutQuad, "oncomplete", "OnMoveComplete",
                    "oncompletetarget", (object) gameObject, "oncompleteparams", (object) obj ) );
            });
            HOTween.To(transform, 1.0f, startTimer);
        }

        /// <summary>
        /// Runs when a bullet reaches the end of its path. Any bullet's arrival clears
        /// _isAttacking. The destroyed entry stays in _bullets until ManageBullets prunes it.
        /// </summary>
        private void OnMoveComplete( GameObject b )
        {
            Destroy( b );
            _isAttacking = false;
        }

        /// <summary>
        /// Attacks aimed at this boss target the bullet spawn point instead of the boss transform
        /// that the base class returns.
        /// </summary>
        public override Transform GetAttackTarget( )
        {
            return bulletSpawnPoint;
        }
        /// <summary>
        /// This has the same polling loop as the base version. It waits until no bullets remain, no
        /// attack is running and the base layer is in Idle, then sets the model to Rest.
        /// </summary>
        protected override IEnumerator WaitForBulletsAndSwitchToRest(bool isTutorial = false)
        {
            if ( !_isPlayStoppingCoroutineStarted )
            {
                _isPlayStoppingCoroutineStarted = true;
                while (true)
                {
                    ManageBullets();
                    if (_bullets.Count == 0 && !_isAttacking)
                    {
                        if (_animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
                        {
                            _model.CurrentState = UI.Game.BossBattle.BossBattleModel.State.Rest; 
                            yield break;
                        }
                    }

                    yield return null;
                }
            }
        }

        /// <summary>
        /// Same steps as the base weak hit, with the damage sound played first. The medium and
        /// strong overrides below follow the same pattern.
        /// </summary>
        protected override void TakeWeakDamage()
        {
            _getDamageSound.GetComponent<IAction>().ActionLogic();
            if (_animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            {
                _animator.SetTrigger(TakingDamageLight);
            }

            //Generate particel effect on hit
            if (_fireBallExplosionSmall != null)
            {
                _fireBallExplosionSmall.Play();
            }

            if ( _model.CurrentState != UI.Game.BossBattle.BossBattleModel.State.Tutorial_Tap )
            {
                _controller.GenerateCrystals( crystalsForAttackLight );
            }
            // For example, 400 HP minus the default 10 leaves 390.
            HP -= playerWeakAttackHPDamage;
        }

        protected override void TakeMediumDamage()
        {
            _getDamageSound.GetComponent<IAction>().ActionLogic();
            if (_animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            {
                _animator.SetTrigger(TakingDamageMedium);
            }

            //Generate particel effect on hit
            if (_fireBallExplosionMedium != null)
            {
                _fireBallExplosionMedium.Play();
            }

            if (_model.CurrentState != UI.Game.BossBattle.BossBattleModel.State.Tutorial_Tap)
            {
                _controller.GenerateCrystals( crystalsForAttackMedium );
            }
            HP -= playerMediumAttackHPDamage;
        }

        protected override void TakeStrongDamage()
        {
            _getDamageSound.GetComponent<IAction>().ActionLogic();
            if (_animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            {
                _animator.SetTrigger(TakingDamageHard);
            }

            //Generate particel effect on hit
            if (_fireBallExplosionLarge != null)
            {
                _fireBallExplosionLarge.Play();
            }

            if (_model.CurrentState != UI.Game.BossBattle.BossBattleModel.State.Tutorial_Tap)
            {
                _controller.GenerateCrystals( crystalsForAttackHard );
            }
            HP -= playerStrongAttackHPDamage;
        }
    }
}
