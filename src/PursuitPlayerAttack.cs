/*
 * Drives one player fireball fired at a pursuit monster. Execute tells the target an attack is
 * starting, fixes the direction and runs PrepareAttack, which shows a prepare effect briefly,
 * hides it, then spawns the flight effect at the player's right hand and sets running. Update then
 * moves the object until OnTriggerEnter meets the target, spawns an explosion, applies damage and
 * schedules destruction. OnDestroy notifies the target and returns the pooled effects. Effect
 * sizes are picked by matching healthDamage against the monster's fireBall.damage table.
 */
using UnityEngine;
using System.Collections;
using CytaVan;
using BloomixQuest.UI.Game;

public class PursuitPlayerAttack : MonoBehaviour {

	public delegate void Callback();

	/// <summary>
	/// When false, the target isn't notified before or after the attack, and hits are ignored.
	/// </summary>
	[HideInInspector] public bool success = true;
	[HideInInspector] public PursuitMonsterMecanim target;
	[HideInInspector] public Ray attackRay;
	[HideInInspector] public bool observeTargetPosition = false;
	[HideInInspector] public Vector3 targetPositionOffset = Vector3.zero;
	
	public float speed = 5;
	public float healthDamage;
	public float attackFinishTime = 1;
	public float lifetime = 5;
	public bool attachAttackEffect = true;
	public Transform prepareAttackEffectPrefab;
	private CampaignHUDController _hudController;

	public Callback onPrepareAttack;
    public Callback onAttack;

	protected bool running;

	protected GameObject prepareEffect;
	protected GameObject attackEffect;
	protected GameObject finishEffect;

	private Transform _transform;
	private Vector3 direction;
	private bool isShowPrepare;

    private void OnEnable()
    {
        if (_hudController == null)
        {
            // Cached once from the GameController; the damage table is read through it on every
            // effect choice.
            _hudController = FindObjectOfType<GameController>().View.CampaignHUDController;
        }
    }

	private void Update()
	{
		if(this.isShowPrepare)
			prepareEffect.transform.position = CommonFacade.Instance.View.PlayerController.transform.position;
		if (!running)
			return;
		
		UpdateImpl();
	}

	private void OnDestroy() 
	{
		if (success && target != null)
			target.AfterAttack();
		
		// Pooled effects go back to "EffectsPool" under their prefab name, so the same damage
		// matching used to spawn them picks the entry here.
		if (prepareEffect != null){
			GameUtils.DeSpawnItem(this.prepareAttackEffectPrefab.name, "EffectsPool", prepareEffect.transform, 0);
		}
		if (attackEffect != null) {
			// Entries 0 and 1 both map to the small fireball, 2 to the middle one and 3 to the
			// large one.
			if (healthDamage == _hudController.View.PursuitMonster.fireBall.damage[0]) {
				GameUtils.DeSpawnItem(PlayerBuilder.PFireballSmall.name, "EffectsPool", attackEffect.transform, 0);
			}
			if (healthDamage == _hudController.View.PursuitMonster.fireBall.damage[1]) {
				GameUtils.DeSpawnItem(PlayerBuilder.PFireballSmall.name, "EffectsPool", attackEffect.transform, 0);
			}
			if (healthDamage == _hudController.View.PursuitMonster.fireBall.damage[2]) {
				GameUtils.DeSpawnItem(PlayerBuilder.PFireballMiddle.name, "EffectsPool", attackEffect.transform, 0);
			}
			if (healthDamage == _hudController.View.PursuitMonster.fireBall.damage[3]) {
				GameUtils.DeSpawnItem(PlayerBuilder.PFireballLarge.name, "EffectsPool", attackEffect.transform, 0);
			}
		}
		if (finishEffect != null && healthDamage == this._hudController.View.PursuitMonster.fireBall.damage[0]){
			GameUtils.DeSpawnItem(PlayerBuilder.PFireballExplosionSmall.name, "EffectsPool", finishEffect.transform, 0);
		}
		if (finishEffect != null && healthDamage == this._hudController.View.PursuitMonster.fireBall.damage[1]) {
			GameUtils.DeSpawnItem(PlayerBuilder.PFireballExplosionSmall.name, "EffectsPool", finishEffect.transform, 0);
		}
		if (finishEffect != null && healthDamage == this._hudController.View.PursuitMonster.fireBall.damage[2]) {
			GameUtils.DeSpawnItem(PlayerBuilder.PFireballExplosionMiddle.name, "EffectsPool", finishEffect.transform, 0);
		}
		if (finishEffect != null && healthDamage == this._hudController.View.PursuitMonster.fireBall.damage[3]) {
			GameUtils.DeSpawnItem(PlayerBuilder.PFireballExplosionLarge.name, "EffectsPool", finishEffect.transform, 0);
		}
	}

	private void OnTriggerEnter(Collider other) {
		if (!success)
			return;
			
		if (!running)
			return;
			
		Transform mainTransform = other.transform;
		// Only the target itself or any of its children count as a hit.
		if (mainTransform != target.transform && !other.transform.IsChildOf(target.transform))
			return;

		attackEffect.SetActive(false);
		if (healthDamage == _hudController.View.PursuitMonster.fireBall.damage[0]){
			this.finishEffect = CreateEffect(PlayerBuilder.PFireballExplosionSmall.transform);
		}
		if (healthDamage == _hudController.View.PursuitMonster.fireBall.damage[1]) {
			this.finishEffect = CreateEffect(PlayerBuilder.PFireballExplosionSmall.transform);
		}
		if (healthDamage == _hudController.View.PursuitMonster.fireBall.damage[2]) {
			this.finishEffect = CreateEffect(PlayerBuilder.PFireballExplosionMiddle.transform);
		}
		if (healthDamage == _hudController.View.PursuitMonster.fireBall.damage[3]) {
			this.finishEffect = CreateEffect(PlayerBuilder.PFireballExplosionLarge.transform);
		}
		finishEffect.transform.position = this._transform.position;
		target.Attacked(attackRay, healthDamage);
		// Disabling stops Update and LateUpdate; OnDestroy still runs after attackFinishTime,
		// which leaves time for the explosion to show.
		this.enabled = false;
		running = false;
		Destroy(this.gameObject, this.attackFinishTime);
	}

	public void Execute() {
		if (success)
			target.BeforeAttack ();

		_transform = this.transform;
		// With observeTargetPosition the direction is re-aimed at the target every LateUpdate;
		// otherwise the ray's direction is kept for the whole flight.
		direction = observeTargetPosition ? CalculateDirection() : attackRay.direction;
		// Fallback lifetime: with the defaults of 5 and 1, the object is destroyed after 7 seconds
		// even if it never hits.
		Destroy(gameObject, lifetime + 1 + attackFinishTime);
		StartCoroutine(PrepareAttack());
	}

	private void LateUpdate() {
		if(observeTargetPosition)
			direction = CalculateDirection();
	}

    protected virtual void UpdateImpl() {
		// Moves at twice speed: the default 5 gives 10 units per second, about 0.17 units per
		// frame at 60 fps.
		_transform.position += direction * Time.deltaTime * speed * 2;
	}
	
	protected virtual void ShowPrepareAttack() {
		isShowPrepare = true;
		if (onPrepareAttack != null)
			onPrepareAttack();
		prepareEffect = CreateEffect(prepareAttackEffectPrefab);
		prepareEffect.transform.position = _transform.position;
	}

	protected virtual void HidePrepareAttack() {
		isShowPrepare = false;
		GameUtils.DeSpawnItem(this.prepareAttackEffectPrefab.name, "EffectsPool", prepareEffect.transform, 0);
		prepareEffect = null;
	}

	protected virtual void PerformAttack() {
		if (onAttack != null)
			onAttack();


		if (healthDamage == _hudController.View.PursuitMonster.fireBall.damage[0]) {
			attackEffect = CreateEffect(PlayerBuilder.PFireballSmall.transform);
		}
		if (healthDamage == _hudController.View.PursuitMonster.fireBall.damage[1]) {
			attackEffect = CreateEffect(PlayerBuilder.PFireballSmall.transform);
		}
		if (healthDamage == _hudController.View.PursuitMonster.fireBall.damage[2]) {
			attackEffect = CreateEffect(PlayerBuilder.PFireballMiddle.transform);
		}
		if (healthDamage == _hudController.View.PursuitMonster.fireBall.damage[3]) {
			attackEffect = CreateEffect(PlayerBuilder.PFireballLarge.transform);
		}

		attackEffect.GetComponent<ParticleSystem>().Play();

		// The flight starts from the player's right hand, not from where the object was created.
		_transform.position = CommonFacade.Instance.View.PlayerController.View.RightHand.transform.position;
		// An attached effect rides on the projectile; otherwise the effect is placed once, facing
		// along the attack ray.
		if (attachAttackEffect) {
			attackEffect.transform.parent = _transform;
			attackEffect.transform.localPosition = Vector3.zero;
			attackEffect.transform.localRotation = Quaternion.identity;
		} else {
			attackEffect.transform.position = _transform.position;
			attackEffect.transform.forward = attackRay.direction;
		}
	
		running = true;
	}

	protected GameObject CreateEffect(Transform original) {
		// Returns null when original is null.
		GameObject go = null;
		if (original != null)
			go = GameUtils.SpawnItem(original.name, "EffectsPool", Vector3.zero, Quaternion.identity).gameObject;

		return go;
	}

	// PRIVATE

	private IEnumerator PrepareAttack() {
		ShowPrepareAttack();
		
		// Even a zero wait suspends the coroutine until a later frame, so the prepare effect
		// exists briefly before it is hidden.
		yield return new WaitForSeconds(0);

		HidePrepareAttack();
		
		PerformAttack();
	}

	private Vector3 CalculateDirection() {
		// Aims 2 units above the target's pivot plus targetPositionOffset: with the target at
		// (0,0,10), the projectile at (0,2,0) and no offset, the direction is (0,0,1).
		Vector3 targetPos = target.transform.position + new Vector3(0, 2, 0) + targetPositionOffset;
		return (targetPos - _transform.position).normalized;
	}
}
