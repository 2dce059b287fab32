using UnityEngine;
using System.Collections;

/// <summary>
/// A projectile (enemy shot or the hero's shockwave) carrying its own combat numbers. It flies
/// along its local right, and on touching its target broadcasts the damage and deactivates, which
/// returns a pooled copy to the pool. A shot with parentGO set to the hero hits enemies; any other
/// shot hits the hero.
/// </summary>
public class ParticleBaseController : MonoBehaviour
{
	public GameObject parentGO;
	public int damage;
	public int hit_rating;
	public int crit_rating;
	/// <summary>
	/// Speed along the local right, given at the first physics step after activation.
	/// </summary>
	public float ParticleForce = 10f;
	/// <summary>
	/// With autoDestroy the projectile deactivates particleLifeTime seconds after activation, in
	/// scaled time, if it has hit nothing.
	/// </summary>
	public bool autoDestroy;
	public float particleLifeTime = 3f;
	
	private bool hasLaunched;
	private bool hasHit;
	private float lifeTime;
	
	void OnEnable()
	{
		hasLaunched = false;
		hasHit = false;
		lifeTime = 0f;
	}
	
	void FixedUpdate()
	{
		// Callers place the projectile and set its numbers after activating it, so it starts here.
		if(!hasLaunched)
		{
			hasLaunched = true;
			Rigidbody rb = GetComponent<Rigidbody>();
			if(rb != null)
			{
				rb.velocity = transform.rotation * Vector3.right * ParticleForce;
			}
		}
	}
	
	void Update()
	{
		lifeTime += Time.deltaTime;
		if(autoDestroy && lifeTime >= particleLifeTime)
		{
			gameObject.SetActive(false);
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		onTouch(other.gameObject);
	}
	
	private void onTouch(GameObject other)
	{
		if(hasHit)
		{
			return;
		}
		
		if(parentGO != null && parentGO.GetComponent<WarriorScript>() != null)
		{
			GameObject enemy = findOwner(other, true);
			if(enemy == null)
			{
				return;
			}
			ArrayList damageData = new ArrayList();
			damageData.Add(new int[]{hit_rating, damage, crit_rating});
			damageData.Add("atktypeparticle");
			damageData.Add(false);
			damageData.Add(parentGO);
			hasHit = true;
			Messenger.Broadcast<PlayerDamageVO>(SevenConstants.eventEnemyTakeDmg, new PlayerDamageVO(enemy, damageData));
		}
		else
		{
			GameObject hero = findOwner(other, false);
			if(hero == null)
			{
				return;
			}
			hasHit = true;
			Messenger.Broadcast<EnemyDamageVO>(SevenConstants.eventPlayerTakeDmg, new EnemyDamageVO(hero, new int[]{hit_rating, damage}));
		}
		
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Walks up from the touched object (it may be a hit box child) to the enemy or the hero.
	/// </summary>
	private GameObject findOwner(GameObject touched, bool wantEnemy)
	{
		Transform t = touched.transform;
		while(t != null)
		{
			GameObject go = t.gameObject;
			if(wantEnemy)
			{
				if(go.GetComponent<EnemyAI>() != null || go.GetComponent<EnemyBossAI>() != null || go.GetComponent<BaseEnemyScript>() != null)
				{
					return go;
				}
			}
			else if(go.GetComponent<WarriorScript>() != null)
			{
				return go;
			}
			t = t.parent;
		}
		return null;
	}
}
