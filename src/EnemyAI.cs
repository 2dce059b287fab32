/*
 * Runs one enemy on a faux-gravity planet: its idle animation cycle, chasing, skill casting,
 * taking hits, dying and dropping loot. Start caches the animation clips, spawn data, the damage
 * listener, matching quests, the HUD text, the skills and the PlayMaker FSMs. Update cycles
 * animations only while the enemy is neither chasing nor skilling, and FixedUpdate applies
 * attraction and pushes the body toward playerTarget. Incoming hits arrive through the Messenger
 * event handled by ApplyDamage, which rolls hit and crit with shuffle bags and feeds
 * OnApplyDamageToHitPoints. At zero hitpoints that method disables the FSMs and starts
 * PlayDeathSequence, which leads to ShowDrops and then _destroyMe. The shared flags isSkilling,
 * moveToTarget, isRotating and canAttack decide which of these paths may act in a given frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using URandom;
using System.Linq;
using HutongGames.PlayMaker;

/// <summary>
/// Inherits m_Attractor from FauxGravityBody; FixedUpdate calls its Attract on this body every
/// physics step.
/// </summary>
public class EnemyAI : FauxGravityBody
{
	public int weaponId = -1;
    public float f_MaxSpeed = 5.0f;
    public float f_Force = 10.0f;
    protected float timeScale = 1.0f;
    /// <summary>
    /// Per-frame time step, set in Update to deltaTime times timeScale and clamped to at most
    /// 0.066.
    /// </summary>
    protected float t = 0.033f;
    /// <summary>
    /// Countdown to the next animation switch in Update; Start re-randomises it to 0..1 seconds so
    /// enemies do not switch together.
    /// </summary>
    protected float thinkTime = 0.35f;
	/// <summary>
	/// Lowered by OnApplyDamageToHitPoints; at zero or below the death path runs, and ApplyDamage
	/// ignores further hits.
	/// </summary>
	public float hitpoints = 100;
	/// <summary>
	/// Damage used by the parameterless applyDamageToTargets and fireProjectile; skills pass their
	/// own value instead.
	/// </summary>
	public int base_damage = 3;
	
	/// <summary>
	/// While true, every landed hit deals 1 damage (1.5 on a crit); a guard-break hit clears it.
	/// </summary>
	public bool isShieldUp;
	public GameObject shieldModel;
	public DropTreasureManager.ItemType treasureDropType;
	public int quantity;
	/// <summary>
	/// Percent from 0 to 100, rolled in ShowDrops; zero or a zero quantity skips the drop roll.
	/// </summary>
	public int treasureDropChance;
	
	public EnemySpawnData spawnData;
	public GameObject slashFX_prefab;
	public GameObject DropItem_Prefab;
	
	private Rigidbody mRigidbody; 
	
	// Think actions
	protected int thinkState = 0;
	
	public float totalHitpoints =0;
    
    public int baseBasicDamage = 5;
    public int baseVit = 5;
    public int baseDex = 5;
    public int baseHit = 5;
    /// <summary>
    /// Overwritten on every ApplyDamage call with (int)(baseDex * 0.45), so this start value is
    /// never used in a roll.
    /// </summary>
    private int baseDodge = 1;
    private float baseCrit = 5;
    /// <summary>
    /// Fraction removed from incoming damage: 0.05 turns 20 into 19.
    /// </summary>
    private float baseDef = 0.05f;

	public bool canBeKnockedBack = true;
	/// <summary>
	/// Either "right" or "left"; each change starts a 180 degree turn of the model, so this must
	/// stay in step with the model's real facing.
	/// </summary>
	private string currDir = "right";
	
	/// SKILL
	public bool hasSkill;
	public GameObject skillFXPrefab;
	public GameObject[] skillParticlePrefab;
	Skill[] skill_list;
	public int[] skill_id;
	/// <summary>
	/// The skill arrays are parallel and indexed by skill slot, so each must be at least as long as
	/// skill_id.
	/// </summary>
	public bool[] skillTypeMelee; //true - melee; false - ranged
	public int[] skill_damage;
	public float[] skillDamageInterval;
	public string[] skillAnimName;
	public AnimationState[] skillAnimationStates;
	public int[] skill_effect_id;
	/// <summary>
	/// Percent chance per check; -1 makes DoSkillTriggerCheck skip the skill.
	/// </summary>
	public int[] skill_proc_chance;
	public MultiDimensionalInt[] proc_sequence;
	/// <summary>
	/// Set when a skill fires and cleared by _skillCooldownHandler after the skill's skillCD
	/// seconds.
	/// </summary>
	public bool[] isSkillInCooldown;
	public bool isMoving;
	/// <summary>
	/// While true it blocks the Update cycle, chasing, new skill triggers and the animation switch
	/// in the moveToTarget setter; _playSkillAnim clears it.
	/// </summary>
	public bool isSkilling;
	public float currentSkillCastingDelay;
	
	/// <summary>
	/// Ids of quests whose monster_id equals this enemy's; broadcast once when it dies.
	/// </summary>
	private List<int> npc_quest_list;
	
	public int monster_id = -1; 	// Monster_id, refer to DataLoader/excel
	
	/// <summary>
	/// Rebuilt from a new weight dictionary before every roll, so it keeps no state between rolls.
	/// </summary>
	URandom.ShuffleBagCollection<float> thebag;
	private UnityRandom urand = new UnityRandom();
	
	private int mGravityID;
	
	private HUDText hudtext;
	private HUDText hudtextdamage;
	public GameObject hudTextPrefab;
	public GameObject hudTextDamagePrefab;
	
	public bool isHit;
	private bool _moveToTarget;
	/// <summary>
	/// The setter also sends the run or idle event to the animation FSM, unless a skill is playing.
	/// </summary>
	public bool moveToTarget
	{
		get {return _moveToTarget;}
		set {_moveToTarget = value;
			if(!isSkilling)
			{
				if(_moveToTarget)
				{
					animationControl((int)SevenConstants.MonsterAnimState.MOVE); //to run
				}
				else
				{
					animationControl((int)SevenConstants.MonsterAnimState.IDLE); //to idle
				}
			}
		}
	}
	public bool isDead = false;
	// The running skill animation, stopped when the enemy dies.
	Coroutine skillAnimRoutine;
	bool isRotating = false;
	/// <summary>
	/// While true FixedUpdate stops pushing toward the target.
	/// </summary>
	public bool canAttack = false;
	bool isAttacking = false;
	
	public int expToGive = 3;
	
	public int currentFaceDirection; //0-up; 1-right; 2-down; 3-left
	
	/// <summary>
	/// Chase target; ApplyDamage sets it to the attacker on the first hit if the enemy is neither
	/// chasing nor holding a target.
	/// </summary>
	public GameObject playerTarget;
	public Transform htTarget;
	
	public float aggroDuration = 3f;
	
	/// <summary>
	/// Copied from spawnData; on the lower hemisphere FixedUpdate inverts the push sign.
	/// </summary>
	bool isUpperHemisphere = true;
	
	public GameObject go_Animation;
	public GameObject go_HitBox;
	
	public GameObject rangedTarget;
	public GameObject rangedParticlePrefab;

	AnimationState idleAnimation;
	AnimationState walkAnimation;
	AnimationState attackAnimation;
	AnimationState deathAnimation;
	
	public string idleAnimName;
	public string walkAnimName;
	public string attackAnimName;
	public string deathAnimName;
	
	public float normalAttackDamageSeqDelay = 1;
	/// <summary>
	/// Replaced in Start by the attack clip's length in seconds.
	/// </summary>
	public float attackSequenceLength = 1;
	
	//a variable whether the enemy is Melee or not.
	public bool isMelee = true;
	
	//if drop treasure
	public int[] itemDropRate;
	public int[] itemDropId;
	public int[] itemDropType;
	
	PlayMakerFSM FSMAnimationControl;
	PlayMakerFSM FSMAggroHandler;
	PlayMakerFSM FSMRangeFinder;
	PlayMakerFSM FSMHitboxRangeFinder;
	PlayMakerFSM FSMAttackHandler;
	PlayMakerFSM FSMAttackRangeHandler;
	PlayMakerFSM[] internalFSM;
	TutorialMonsterKillEvent monsterDeathEvent;
	
	/// <summary>
	/// Keeps its last value: when the rounded x gap is zero no new sign is chosen and the previous
	/// push is applied again.
	/// </summary>
	float force_direction = 0;
	
	public GameObject itemDropParentPrefab;
	public GameObject itemDropPrefab;
	public GameObject deathPrefab;
	public GameObject deathPrefabTarget;

	/// <summary>
	/// Reverses the FSM disabling done at death; it needs the references that getFSMAttached fills.
	/// </summary>
	private void Init()
	{
		isDead = false;
		
		FSMAggroHandler.enabled = true;
		FSMRangeFinder.enabled = true;
		FSMHitboxRangeFinder.enabled = true;
		FSMAttackHandler.enabled = true;
		if(FSMAttackRangeHandler)
		{
			FSMAttackRangeHandler.enabled = true;
		}
	}

	// Use this for initialization
	void Start () 
	{
        // Start reads spawnData and GameManager.instance without null checks, so both must exist
        // before Start runs.
        mRigidbody = GetComponent<Rigidbody>();
        idleAnimation = go_Animation.GetComponent<Animation>()[idleAnimName];
		walkAnimation = go_Animation.GetComponent<Animation>()[walkAnimName];
		attackAnimation = go_Animation.GetComponent<Animation>()[attackAnimName];
		deathAnimation = go_Animation.GetComponent<Animation>()[deathAnimName];
		attackAnimation = go_Animation.GetComponent<Animation>()[attackAnimName];
		// Length of the attack clip in seconds.
		attackSequenceLength = attackAnimation.length;
		
		isUpperHemisphere = spawnData.isUpperHemishpere;
		mGravityID = spawnData.mGravityID;
		m_Attractor = GameManager.instance.m_Attractor[0];
		
		itemDropParentPrefab = GameManager.instance.itemDropParentPrefab;
		
		deathPrefab = GameManager.instance.deathPrefab;
		deathPrefabTarget = GameManager.instance.deathPrefabTarget;
		
		initEventHandler();
		getQuestRelatedToMonster();
		initHudText(); 
		assignSkills();
		
		// The integer Random.Range excludes its upper bound, so dirChoice is 0 or 1 and about half
		// the enemies start turned left with an almost instant 0.01 second flip.
		int dirChoice = Random.Range(0, 2);
		
		if (dirChoice == 1) {
			currDir = "left";
			isRotating = true;
			StartCoroutine(Rotation(go_Animation.transform,new Vector3(0,180,0),0.01f));
		}	
		
		getFSMAttached();
		thinkTime = Random.Range(0f, 1f);
	}
	
	/// <summary>
	/// Matches child FSMs by FsmName; unknown names are ignored, and for a repeated name the last
	/// match wins.
	/// </summary>
	void getFSMAttached()
	{
		internalFSM = GetComponentsInChildren<PlayMakerFSM>();
		for(int i = 0; i < internalFSM.Length; i++)
		{
			switch(internalFSM[i].FsmName)
			{
				case "Animation Control":
					FSMAnimationControl = internalFSM[i];
					break;
				case "Hitbox Range Finder":
					FSMHitboxRangeFinder = internalFSM[i];
					break;
				case "Range Finder":
					FSMRangeFinder = internalFSM[i];
					break;					
				case "Aggro Handler":
					FSMAggroHandler = internalFSM[i];
					break;
				case "Attack Range Handler":
					FSMAttackRangeHandler = internalFSM[i];
					break;
				case "Attack Handler":
					FSMAttackHandler = internalFSM[i];
					break;
			}
		}
			
		internalFSM = null;
	}
	
	/// <summary>
	/// Turns an animation state into an event on the Animation Control FSM; with no such FSM or an
	/// unknown state nothing happens.
	/// </summary>
	void animationControl(int animationState)
	{
		if(FSMAnimationControl != null)
		{
			switch(animationState)
			{
				case (int)SevenConstants.MonsterAnimState.IDLE:
					FSMAnimationControl.Fsm.Event("To Idle");
					break;
				case (int)SevenConstants.MonsterAnimState.MOVE:
					FSMAnimationControl.Fsm.Event("Play Run Anim");
					break;
				case (int)SevenConstants.MonsterAnimState.ATTACK:
					FSMAnimationControl.Fsm.Event("Play Attack Anim");
					break;
				case (int)SevenConstants.MonsterAnimState.DEATH:
					FSMAnimationControl.Fsm.Event("Play Death Anim");
					break;
			}
		}
	}
	
	/// <summary>
	/// Scans a fresh QuestContainer's quest_list and keeps the ids whose monster_id matches; with
	/// the default -1 it matches quests whose monster_id is also -1.
	/// </summary>
	private void getQuestRelatedToMonster()
	{
		QuestContainer questContainer = new QuestContainer();
		npc_quest_list = new List<int>();
		for(int i = 0 ; i < questContainer.quest_list.Count; i++){
			QuestVO quest = questContainer.quest_list[i];
			if(quest.monster_id == monster_id)
			{
				npc_quest_list.Add(quest.id);
			}
		}
	}
	
	/*
	 * Init HUD
	 */
	void initHudText()
	{
		// Two HUD text objects go under the HUD root and follow htTarget: hudtext shows misses and
		// hudtextdamage shows damage and shield messages.
		GameObject textGo = NGUITools.AddChild(HudRootCon.go, hudTextPrefab);
		GameObject textGoDamage = NGUITools.AddChild(HudRootCon.go, hudTextDamagePrefab);
		
		UIFollowTarget textFollower = textGo.GetComponentInChildren<UIFollowTarget>();
		UIFollowTarget textFollowerDamage = textGoDamage.GetComponentInChildren<UIFollowTarget>();
		
		textFollower.target = htTarget;
		textFollowerDamage.target = htTarget;
		
		hudtext = textGo.GetComponentInChildren<HUDText>();
		hudtextdamage = textGoDamage.GetComponentInChildren<HUDText>();
	}
	
	/*
	 * INIT SKILLS
	 */
	void assignSkills()
	{
		// Runs only with hasSkill set and a non-empty skill_id; otherwise skill_list stays unset.
		if(hasSkill && skill_id != null && skill_id.Length > 0)
		{
			skill_list = new Skill[skill_id.Length];
			SkillManager sm = new SkillManager();
			for(int i = 0; i < skill_id.Length; i++)
			{
				skill_list[i] = CommonUtils.getSkillById(skill_id[i]);
			}
			
			// An array assigned in the inspector is reused as it is, so it must be at least
			// skill_id long.
			if(skillAnimationStates == null)
				skillAnimationStates = new AnimationState[skill_id.Length];
			
			for(int i = 0; i < skill_id.Length; i++)
			{
				// skillAnimName must hold a clip name for each skill slot.
				skillAnimationStates[i] = go_Animation.GetComponent<Animation>()[skillAnimName[i]];
			}
		}
	}

	void Update ()
	{
		// A long frame advances the think timer by at most 0.066 seconds.
		t = Mathf.Clamp(Time.deltaTime * timeScale, 0, 0.066f);
		thinkTime -= t;
        if (thinkTime < 0f && !moveToTarget && !isSkilling)
        {
			// Cycle: attack clip for its length, walk for three times its length, idle for its
			// length, then back to attack; a 0.8 second walk clip holds for 2.4 seconds.
			switch (thinkState)
			{
				case 0:
					go_Animation.GetComponent<Animation>().CrossFade(attackAnimation.name, 0.2f);
					thinkState += 1;
					thinkTime = attackAnimation.length;
					break;
				case 1:
					go_Animation.GetComponent<Animation>().CrossFade(walkAnimation.name, 0.2f);
					thinkState += 1;
					thinkTime = walkAnimation.length * 3;
					break;
				default:
					go_Animation.GetComponent<Animation>().CrossFade(idleAnimation.name, 0.2f);
					thinkTime = idleAnimation.length;
					thinkState = 0;
					break;
			}
		}
    }
	
	void FixedUpdate()
	{
		// Attraction runs every physics step, whether or not the enemy is chasing.
		if(m_Attractor != null)
		{
            m_Attractor.Attract(this);
		}
		
		if(moveToTarget && playerTarget != null && !canAttack
			&& !isRotating && !isSkilling)
		{
			Transform graphicsTran = go_Animation.transform;
			// Force is added only below f_MaxSpeed; nothing brakes the body above it.
			if(mRigidbody.velocity.magnitude < f_MaxSpeed)
			{
				// Rounding gives hMove 0 when the target is within 0.5 on x, e.g. a 0.4 gap, so no
				// new direction is picked.
				float hMove = Mathf.Round(playerTarget.transform.position.x - transform.position.x);
				float vMove = Mathf.Round(playerTarget.transform.position.y - transform.position.y);
				if (hMove != 0 && (playerTarget.transform.position.x > transform.position.x)) 
				{
					// On the lower hemisphere the force sign is inverted, and the facing label
					// flips with it.
					if(isUpperHemisphere)
					{
						force_direction = f_Force;
						if(!currDir.Equals("right"))
						{
							currDir = "right";
							isRotating = true;
							// isRotating stays true until the Rotation coroutine ends, which
							// pauses pushing for rotationSpeed seconds.
							StartCoroutine(Rotation(graphicsTran,new Vector3(0,180,0),rotationSpeed));							
						}
					}
					else
					{
						force_direction = -f_Force;
						if(!currDir.Equals("left"))
						{
							currDir = "left";
							isRotating = true;
							StartCoroutine(Rotation(graphicsTran,new Vector3(0,180,0),rotationSpeed));
						}
					}
				} 
				else 
				{
					if(hMove != 0 && (playerTarget.transform.position.x < transform.position.x))
					{
						if(isUpperHemisphere)
						{
							force_direction = -f_Force;
							if(!currDir.Equals("left"))
							{
								currDir = "left";
								isRotating = true;
								StartCoroutine(Rotation(graphicsTran,new Vector3(0,180,0),rotationSpeed));
							}
						}
						else
						{
							force_direction = f_Force;
							if(!currDir.Equals("right"))
							{
								currDir = "right";
								isRotating = true;
								StartCoroutine(Rotation(graphicsTran,new Vector3(0,180,0),rotationSpeed));
							}
						}
					}
				}
				
				// Sends the run event only on the first push while isMoving is false.
				if(!isMoving)
				{
					animationControl((int)SevenConstants.MonsterAnimState.MOVE);
					isMoving = true;
				}
				
				// The force acts along the body's local right axis, which rotates with the body.
				mRigidbody.AddForce(transform.rotation * Vector3.right * force_direction);
			}
		}
	}
	
	private float rotationSpeed = 0.25f;
	/// <summary>
	/// Slerps from the current rotation to that rotation times degrees over time seconds; with time
	/// 0.25 the rate is 4, about 15 frames at 60 fps, and Slerp clamps the last overshoot of t to
	/// 1.
	/// </summary>
	private IEnumerator Rotation(Transform thisTransform, Vector3 degrees, float time)
	{
	    Quaternion startRotation = thisTransform.rotation;
	    Quaternion endRotation = thisTransform.rotation * Quaternion.Euler(degrees);
	    float rate = 1.0f/time;
	    // This local t hides the field t of the same name.
	    float t = 0.0f;
	 
	    while (t < 1.0f)
	    {    
	        t += Time.deltaTime * rate;
	        thisTransform.rotation = Quaternion.Slerp (startRotation, endRotation, t);
	        yield return null;
	    }
	
		isRotating = false;
	}
	
	/* 
	 * ORIGINAL EVENT HANDLERS
	 */
	private void initEventHandler()
	{
		// Every enemy receives every broadcast of this event, so ApplyDamage must filter it;
		// OnDestroy removes the listener again.
		Messenger.AddListener<PlayerDamageVO>(SevenConstants.eventEnemyTakeDmg, ApplyDamage);
	}
	private void OnDestroy()
	{
		Messenger.RemoveListener<PlayerDamageVO>(SevenConstants.eventEnemyTakeDmg, ApplyDamage);
	}
	
	/// <summary>
	/// Tries the skills in slot order and casts at most one: a skill that is off cooldown and has a
	/// chance other than -1 draws with weights chance and 100 minus chance, e.g. 30 against 70. For
	/// a chance of 100 the second weight is raised to 1.
	/// </summary>
	public void DoSkillTriggerCheck()
	{
		if(hasSkill && !isSkilling)
		{
			for(int i = 0; i < skill_list.Length; i ++)
			{
				if(skill_proc_chance[i] != -1 && !isSkillInCooldown[i])
				{
					Dictionary<float, int> _dict = new Dictionary<float, int>();
					_dict[1.0f] = skill_proc_chance[i];
					_dict[2.0f] = (100 - skill_proc_chance[i]) <= 0 ? 1 : (100 - skill_proc_chance[i]);
					thebag = urand.ShuffleBag(_dict);
						
					if(thebag.Next() == 1.0f)
					{
						if(SevenDebug.DEBUG)
						{
							Debug.Log("Has used skill " + (i+1));
						}
						// The cooldown starts at cast time, not when the animation ends.
						isSkillInCooldown[i] = true;
						isSkilling = true;
						
						StartCoroutine(_skillCooldownHandler(i, skill_list[i].skillCD));
						GameObject go = Instantiate(skillFXPrefab, go_Animation.transform.position, go_Animation.transform.rotation) as GameObject;
						go.transform.parent = go_Animation.transform;
						
						// Stops the current clip so the skill clip's crossfade starts clean.
						go_Animation.GetComponent<Animation>().Stop();
						// The handle is kept so death can stop the skill mid-cast.
						skillAnimRoutine = StartCoroutine(_playSkillAnim(i, skill_damage[i]));
						
						break;
					}
				}
			}
		}
	}
	
	private IEnumerator _skillCooldownHandler(int skill_idx, float cooldownDuration)
	{
		yield return new WaitForSeconds(cooldownDuration);
        isSkillInCooldown[skill_idx] = false;
	}
	
	/// <summary>
	/// Crossfades to the skill clip, waits skillDamageInterval, hits in melee or fires a
	/// projectile, waits the rest of the clip, then clears isSkilling; a 1.2 second clip with
	/// interval 0.5 deals damage at 0.5 s and ends at 1.2 s.
	/// </summary>
	private IEnumerator _playSkillAnim(int skill_idx, int damage)
	{
		go_Animation.GetComponent<Animation>().CrossFade(skillAnimationStates[skill_idx].name, 0.2f);
		currentSkillCastingDelay = skillAnimationStates[skill_idx].length;
		yield return new WaitForSeconds(skillDamageInterval[skill_idx]);
		
		if(skillTypeMelee[skill_idx])
		{
			applyDamageToTargets(damage);
		}
		else
		{
			fireProjectile(damage, skill_idx);
		}
		yield return new WaitForSeconds(skillAnimationStates[skill_idx].length - skillDamageInterval[skill_idx]);
		isSkilling = false;
	}
	
	/// <summary>
	/// Basic attack; with no target nothing is sent.
	/// </summary>
	public void applyDamageToTargets()
	{
		if (playerTarget == null) return;
		
		int hitRating = (int)(baseDex * 0.5f);
		// The payload order is {hit rating, damage}. baseDex 5 gives (int)2.5 = 2.
		Messenger.Broadcast<EnemyDamageVO>(SevenConstants.eventPlayerTakeDmg, 
			new EnemyDamageVO(playerTarget.transform.root.gameObject, new int[]{ hitRating, base_damage }));
	}
	
	public void applyDamageToTargets(int damage)
	{
		if (playerTarget == null) return;
		
		// Skills use a larger factor: baseDex 5 gives (int)3.25 = 3.
		int hitRating = (int)(baseDex * 0.65f);
		Messenger.Broadcast<EnemyDamageVO>(SevenConstants.eventPlayerTakeDmg, 
			new EnemyDamageVO(playerTarget.transform.root.gameObject, new int[]{ hitRating, damage }));
	}
	
	/// <summary>
	/// Without skillParticlePrefab entries it returns at once, but the projectile itself comes from
	/// the pool as rangedParticlePrefab, placed at rangedTarget. It shares this enemy's attractor
	/// and carries the given damage, baseHit and the truncated baseCrit; an empty pool fires
	/// nothing.
	/// </summary>
	private void fireProjectile(int damage, int skill_idx)
	{
		if(skillParticlePrefab == null || skillParticlePrefab.Length == 0)
		{
			return;
		}

		if(rangedTarget != null && rangedParticlePrefab != null)
		{
			GameObject rangedObject = GenericObjectPooling.instance.getPooledObject(rangedParticlePrefab);
			if(rangedObject == null)
			{
				return;
			}
			
			rangedObject.SetActive(true);
			rangedObject.transform.position = rangedTarget.transform.position;
			rangedObject.transform.rotation = rangedTarget.transform.rotation;
			
			FauxGravityBody fg = rangedObject.GetComponent<FauxGravityBody>();
			fg.m_Attractor = m_Attractor;
			
			ParticleBaseController pbc = rangedObject.GetComponent<ParticleBaseController>();
			pbc.damage = damage;
			pbc.hit_rating = baseHit;
			pbc.crit_rating = (int)baseCrit;
		}
	}
	
	/// <summary>
	/// Same as the skill version but carries base_damage and has no skillParticlePrefab check.
	/// </summary>
	private void fireProjectile()
	{
		if(rangedTarget != null && rangedParticlePrefab != null)
		{
			GameObject rangedObject = GenericObjectPooling.instance.getPooledObject(rangedParticlePrefab);
			if(rangedObject == null)
			{
				return;
			}
			
			rangedObject.SetActive(true);
			rangedObject.transform.position = rangedTarget.transform.position;
			rangedObject.transform.rotation = rangedTarget.transform.rotation;
			
			FauxGravityBody fg = rangedObject.GetComponent<FauxGravityBody>();
			fg.m_Attractor = m_Attractor;
			
			ParticleBaseController pbc = rangedObject.GetComponent<ParticleBaseController>();
			pbc.damage = base_damage;
			pbc.hit_rating = baseHit;
			pbc.crit_rating = (int)baseCrit;
		}
	}
	

	// Handles enemy taking damage
	public void ApplyDamage(PlayerDamageVO damageVO)
	{
		// With baseDex 5 the dodge is (int)2.25 = 2.
		baseDodge = (int)(baseDex * 0.45f);
		// Payload layout: [0] int[] of hit rating, damage and crit chance; [1] effect type string;
		// [2] melee flag; [3] attacker GameObject.
		ArrayList _arrayDamage = damageVO.damageData;
		bool _isMelee = ((bool)_arrayDamage[2]);
		// A ranged hit aimed at another object is dropped; melee broadcasts pass here and then
		// count only while isHit is true.
		if(!_isMelee && !damageVO.target.Equals(this.gameObject))
		{
			return;
		}

		int[] damage_effect_array = ((int[])_arrayDamage[0]);
		string damage_effect_type = ((string)_arrayDamage[1]);
		
		if(isHit || damage_effect_type.Equals("atktypeparticle"))
		{
			if (hitpoints > 0)
			{
				// Hit chance is rating over dodge times 100, capped at 99 above 100: rating 1
				// against dodge 2 gives 50, weights 50 miss and 50 hit. At 100 or more the weights
				// become 1 miss and 99 hit.
				int hitProb = (int)(((float)damage_effect_array[0]/(float)baseDodge) * 100.00f);
				hitProb = hitProb > 100 ? 99 : hitProb ;
				
				Dictionary<float, int> _dict = new Dictionary<float, int>();
				_dict[1.0f] = ((100 - hitProb) <= 0 ? 1 : (100 - hitProb));
				_dict[2.0f] = ((100 - hitProb) <= 0 ? 99 : hitProb);
				thebag = urand.ShuffleBag(_dict);
				
				if (thebag.Next() == 2.0f)
				{
					// Defence is taken off, then rounded up: 7 becomes 6.65, then 7.
					float damageToTake = Mathf.CeilToInt(damage_effect_array[1] - (baseDef * damage_effect_array[1]));
					
					// Crit chance is a percent; a draw of 1 means a crit.
					int critProb = damage_effect_array[2];
					_dict = new Dictionary<float, int>();
					_dict[1.0f] = critProb;
					_dict[2.0f] = (100 - critProb) <= 0 ? 1 : (100 - critProb);
					thebag = urand.ShuffleBag(_dict);

					// The shield is removed before the shield check below, so the breaking hit
					// itself deals full damage.
					if(isShieldUp && damage_effect_type.Equals("atktypeguardbreak"))
					{
						isShieldUp = false;
						shieldModel.SetActive(false);
						hudtextdamage.Add("GUARD CRUSH!", Color.gray, 0f);
						
						if(GameManager.instance != null && GameManager.instance.isTutorialLevel)
						{
							if(monsterDeathEvent == null)
							{
								monsterDeathEvent = GetComponent<TutorialMonsterKillEvent>();
							}
							
							if(monsterDeathEvent)
							{
								monsterDeathEvent.FirstTimeHitWithGuardBreak();
							}
						}
					}
					
					// A shielded hit is forced to 1, so a shielded crit shows 1.5.
					if(isShieldUp)
					{
						damageToTake = 1f; 
						if(GameManager.instance != null && GameManager.instance.isTutorialLevel)
						{
							if(monsterDeathEvent == null)
							{
								monsterDeathEvent = GetComponent<TutorialMonsterKillEvent>();
							}
							
							if(monsterDeathEvent)
							{
								monsterDeathEvent.FirstTimeHitWithShieldOn();
							}
						}
					}
					
					if (thebag.Next() == 1.0f)
					{
						// A crit also pushes the enemy 300 along its local x, away from the
						// player's facing, and shakes the camera.
						damageToTake *= 1.5f;
						if(isShieldUp)
						{
							hudtextdamage.Add(damageToTake.ToString(), Color.gray, 0f);
						}
						else
						{
							hudtextdamage.Add(damageToTake.ToString(), Color.red, 0f);
						}
						float _knockbackBuffer = 300;
						if(canBeKnockedBack)
						{
							if (PlayerManager.use.playerFaceDirection == 1)
							{
								mRigidbody.AddForce(transform.rotation * Vector3.right * -_knockbackBuffer);
							}
							else
							{
								mRigidbody.AddForce(transform.rotation * Vector3.right * _knockbackBuffer);
							}
						}
						PlayerManager.use.mCamera.doShake(0.12f);
					}
					else
					{
						if(isShieldUp)
						{
							hudtextdamage.Add(damageToTake, Color.gray, 0f);
						}
						else
						{
							hudtextdamage.Add(damageToTake, Color.white, 0f);
						}
					}
					
					// First aggro: an idle enemy with no target starts chasing the attacker, and
					// the setter switches to the run animation.
					if(moveToTarget == false && playerTarget == null)
					{
						moveToTarget = true;
						playerTarget = (GameObject)_arrayDamage[3];
					}
					
					// Hitpoints change after the HUD text, so the killing hit still shows its
					// number.
					OnApplyDamageToHitPoints(damageToTake);
				}
				else
				{
					hudtext.Add("miss", Color.green, 0.1f);
				}
			}
		}
	}
	
	//coroutine handles the sequence of combat, interrupts and calls death sequence
	private IEnumerator PlayDeathSequence()
	{
		// The spawn group is told right away, before the death clip finishes.
		if(spawnData != null)
		{
			GameManager.instance.onCheckNextMonsterSpawn(spawnData.spawnGroup);
		}
		
		yield return new WaitForSeconds(deathAnimation.length);
		
		if(GameManager.instance != null && GameManager.instance.isTutorialLevel)
		{
			if(monsterDeathEvent == null)
			{
				monsterDeathEvent = GetComponent<TutorialMonsterKillEvent>();
			}
			
			if(monsterDeathEvent)
			{
				monsterDeathEvent.OnMonsterDeath();
			}
		}
		
		ShowDrops();
	}
	
	/// <summary>
	/// Rolls treasureDropChance against its remainder, e.g. 40 against 60; on success a
	/// DropItem_Prefab under the treasure root gets this enemy's type, quantity and weaponId and is
	/// registered with GameManager. The enemy is destroyed either way.
	/// </summary>
	public void ShowDrops()
	{
		if(treasureDropChance > 0 && quantity > 0)
		{
			Dictionary<float, int> _dict = new Dictionary<float, int>();
			_dict[1.0f] = treasureDropChance;
			_dict[2.0f] = (100 - treasureDropChance);
			thebag = urand.ShuffleBag(_dict);
			if (thebag.Next() == 1.0f)
			{
				// drop item
				GameObject _token = NGUITools.AddChild(TreasureAnimCon.go, DropItem_Prefab);
				
				//Get the needed item here..
				DropTreasureManager dtm = _token.GetComponent<DropTreasureManager>();
				if(dtm != null)
				{
					dtm.treasureType = this.treasureDropType;
					dtm.quantity = this.quantity;
					dtm.weaponId = this.weaponId;
					GameManager.instance.AddTreasureToList(dtm);
					_token.SetActive(true);
				}
			}
		}
		
		// Started by name, so only a stop by the same name could end it.
		StartCoroutine("_destroyMe");
	}
	
	/// <summary>
	/// Rarity 2 to 5 gets a pooled effect from GameManager's rare to legendary prefabs; 1 or any
	/// other value gets null.
	/// </summary>
	GameObject getRarityFX( int rarity)
	{
		switch(rarity)
		{
			case 2:
				return GenericObjectPooling.instance.getPooledObject(GameManager.instance.item_drop_rare_prefab);
			case 3:
				return GenericObjectPooling.instance.getPooledObject(GameManager.instance.item_drop_epic_prefab);
			case 4:
				return GenericObjectPooling.instance.getPooledObject(GameManager.instance.item_drop_mythical_prefab);
			case 5:
				return GenericObjectPooling.instance.getPooledObject(GameManager.instance.item_drop_legendary_prefab);
			case 1:
			default:
				return null;
		}
	}
	
	/// <summary>
	/// Draws a rarity from weights 25/25/20/15/15, 1 to 5. Rarity 1 returns the item unchanged.
	/// Higher rarities first roll bonus stats, then multiply every positive damage, defense and
	/// bonus value and round up: min_damage 7 at epic 1.3 gives 9.1, then 10.
	/// </summary>
	private Equipment onGetRarityStats(Equipment  equipment)
	{
		Dictionary<float, int> _dict = new Dictionary<float, int>();
		_dict[1.0f] = 25;	//NORMAL
		_dict[2.0f] = 25;	//RARE
		_dict[3.0f] = 20;	//EPIC
		_dict[4.0f] = 15;	//MYTHICAL
		_dict[5.0f] = 15;	//LEGENDARY
		thebag = urand.ShuffleBag(_dict);
					
		int rarity = (int)thebag.Next();
		equipment.rarity = rarity;
		
		if(rarity == 1)
		{
			return equipment;
		}
		
		float rarityMultiplier = 1f;
		_dict = new Dictionary<float, int>();
		
		int max_bonus_stat = 0;
		int max_bonus_def_stat = 0;
		int max_bonus_attribute = 0;
		
		switch(rarity)
		{
			case 2:
				rarityMultiplier = 1.1f;
				
				max_bonus_attribute = 2;
				max_bonus_stat = 2;
				max_bonus_def_stat = 1;
				
				equipment = onGenerateRandomBonusStat(equipment, max_bonus_stat, max_bonus_def_stat, max_bonus_attribute);
			break;
			case 3:
				rarityMultiplier = 1.3f;
				
				max_bonus_attribute = 3;
				max_bonus_stat = 3;
				max_bonus_def_stat = 1;
				
				equipment = onGenerateRandomBonusStat(equipment, max_bonus_stat, max_bonus_def_stat, max_bonus_attribute);
			break;
			case 4:
				rarityMultiplier = 1.6f;
				
				max_bonus_attribute = 5;
				max_bonus_stat = 5; 
				max_bonus_def_stat = 2;
				
				equipment = onGenerateRandomBonusStat(equipment, max_bonus_stat, max_bonus_def_stat, max_bonus_attribute);
			break;
			case 5:
				rarityMultiplier = 2f;
				
				max_bonus_attribute = 7;
				max_bonus_stat = 6; 
				max_bonus_def_stat = 3;
				
				equipment = onGenerateRandomBonusStat(equipment, max_bonus_stat, max_bonus_def_stat, max_bonus_attribute);
			break;
		}
		
		// Attack equipment
		equipment.min_damage = equipment.min_damage > 0 ? Mathf.CeilToInt((float)equipment.min_damage * rarityMultiplier) : equipment.min_damage;
		equipment.max_damage = equipment.max_damage > 0 ? Mathf.CeilToInt((float)equipment.max_damage * rarityMultiplier) : equipment.max_damage;
		
		// Defence equipment damage boost
		equipment.defense = equipment.defense > 0 ? Mathf.CeilToInt((float)equipment.defense * rarityMultiplier) : equipment.defense;
		
		// Weapon stats boost 
		if(equipment.equipment_type == (int)EQUIPMENT_TYPE.WEAPON)
		{
			for(int i = 0; i < equipment.bonus_stats.Length; i++)
			{
				// Bonus values rolled just before are scaled too: a legendary bonus of 6 becomes
				// 12.
				equipment.bonus_stats[i] = equipment.bonus_stats[i] > 0 ? Mathf.CeilToInt((float)equipment.bonus_stats[i] * rarityMultiplier)  : equipment.bonus_stats[i];
			}
		}
		else
		{
			for(int i = 0; i < equipment.defense_bonus_attributes.Length; i++)
			{
				equipment.defense_bonus_attributes[i] = equipment.defense_bonus_attributes[i] > 0 ? Mathf.CeilToInt((float)equipment.defense_bonus_attributes[i] * rarityMultiplier) : equipment.defense_bonus_attributes[i];
			}
		}
		return equipment;
	}
	
	/// <summary>
	/// Walks the slots in order and fills each with 90 percent odds until the cap is reached, so
	/// earlier slots fill first and a rolled value replaces the old one. The integer Random.Range
	/// excludes its upper bound, so values run from 1 to max_bonus_attribute minus 1; for rare that
	/// is always 1.
	/// </summary>
	private Equipment onGenerateRandomBonusStat(Equipment equipment, int max_bonus_stat, int max_bonus_def_stat, int max_bonus_attribute)
	{
		Dictionary<float, int> _dict = new Dictionary<float, int>();
		
		int ct = 0;
		
		if(equipment.equipment_type == (int)EQUIPMENT_TYPE.WEAPON) // Generate stats from weapon collection
		{
			for(int i = 0; i < equipment.bonus_stats.Length; i++) // loop through bonus_stats 
			{
				//check if this is not yet at max bonus capacity
				if(ct < max_bonus_stat)
				{
					//put this in a bag so that it has a 90% chance of acquiring the generated random stat,
					//be it str, dex, agi, int, vit, luk
					_dict[1.0f] = 90;
					_dict[2.0f] = 10;
					thebag = urand.ShuffleBag(_dict);
					
					if(thebag.Next() == 1.0f)
					{
						equipment.bonus_stats[i] = UnityEngine.Random.Range(1, max_bonus_attribute);
						ct++;
					}	
				}
			}
		}
		else
		{
			for(int i = 0; i < equipment.defense_bonus_attributes.Length; i++) // loop through bonus_stats 
			{
				//check if this is not yet at max bonus capacity
				if(ct < max_bonus_def_stat)
				{
					//put this in a bag so that it has a 90% chance of acquiring the generated random stat,
					//be it str, dex, agi, int, vit, luk
					_dict[1.0f] = 90;
					_dict[2.0f] = 10;
					thebag = urand.ShuffleBag(_dict);
					
					if(thebag.Next() == 1.0f)
					{
						equipment.defense_bonus_attributes[i] = UnityEngine.Random.Range(1, max_bonus_attribute);
						ct++;
					}	
				}
			}
		}
		
		return equipment;
	}
	
	/// <summary>
	/// Yields once, spawns the death effect under deathPrefabTarget at the enemy's position and
	/// rotation, then destroys the enemy, which also runs OnDisable and OnDestroy.
	/// </summary>
	private IEnumerator _destroyMe()
	{
		yield return new WaitForSeconds(0f);
		GameObject go = NGUITools.AddChild(deathPrefabTarget, deathPrefab);
	    go.SetActive(true);
	    go.transform.position = transform.position;
	    go.transform.rotation = transform.rotation;
		Destroy(gameObject);
	}


	/// <summary>
	/// ApplyDamage calls this only while hitpoints are above zero, so the death branch runs at most
	/// once.
	/// </summary>
	private void OnApplyDamageToHitPoints(float damageToTake)
	{
		hitpoints = hitpoints - damageToTake;
		
		if(GameManager.instance)
		{
			// The cast drops the fraction: a 10.5 crit counts as 10.
			GameManager.instance.TotalDamageInLevel = GameManager.instance.TotalDamageInLevel + (int)damageToTake;
		}
		
		if(slashFX_prefab != null)
		{
			GameObject go = GenericObjectPooling.instance.getPooledObject(slashFX_prefab);
			// An exhausted pool returns null, and then no slash effect is shown.
			if(go != null)
			{
				Vector3 pos = transform.position;
				pos.y += 0.3f;
				go.transform.position = pos;
				go.SetActive(true);
			}
		}
		
		// On death: stop the running skill, broadcast the quest list and experience, move the
		// hitbox down to local y -2, play the death animation, disable the combat FSMs and start
		// the death sequence.
		if(hitpoints <= 0)
		{
			isDead = true;
			if(skillAnimRoutine != null) StopCoroutine(skillAnimRoutine);
			
			Messenger.Broadcast<List<int>>(SevenConstants.eventQuestMonsterDeath, npc_quest_list);
			Messenger.Broadcast<int>(SevenConstants.eventPlayerGetExp, expToGive);
			
			Vector3 pos = go_HitBox.transform.localPosition;
			pos.y = -2;
			go_HitBox.transform.localPosition = pos;
			
			animationControl((int)SevenConstants.MonsterAnimState.DEATH);
			
			FSMAggroHandler.enabled = false;
			FSMRangeFinder.enabled = false;
			FSMHitboxRangeFinder.enabled = false;
			FSMAttackHandler.enabled = false;
			if(FSMAttackRangeHandler)
			{
				FSMAttackRangeHandler.enabled = false;
			}
			
			StartCoroutine(PlayDeathSequence());
		}
	}
	
	#region When disabled/enabled
	
	// The indicator made on enable, destroyed on disable.
	private GameObject locatorClone;
	
	/// <summary>
	/// OnEnable runs before Start, so HudRootCon.go must already exist; the indicator's sprite
	/// starts hidden and follows this transform.
	/// </summary>
	void OnEnable()
	{
		locatorClone = (GameObject)Instantiate(Resources.Load("UI/enemyIndicatorNormal", typeof(GameObject)));
		if(locatorClone)
		{
			locatorClone.transform.parent = HudRootCon.go.transform;
			locatorClone.transform.localScale = new Vector3(1f,1f,1f);
			locatorClone.GetComponent<UI2DSprite>().enabled = false;
			UIFollowTarget follow = locatorClone.GetComponent<UIFollowTarget>();
			follow.target = this.transform;
		}
	}
	
	void OnDisable()
	{
		Destroy(locatorClone);
	}
	#endregion
}
