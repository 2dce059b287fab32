/*
 * Runs a boss enemy on a faux-gravity planet. Start caches animations, the state machines, HUD
 * text, skills and teleport points, and registers ApplyDamage for enemy-damage broadcasts. Update
 * plays an idle animation cycle while the boss is not chasing, and FixedUpdate pulls it toward the
 * attractor and pushes it toward playerTarget. Damage flows from ApplyDamage through hit, crit and
 * shield rolls into OnApplyDamageToHitPoints, which either starts the death sequence or, when
 * health falls under a threshold, a teleport that leads into the second skill's sequence. The
 * flags isSkilling, isChangingState, isRotating and isDead are shared by all of these paths and
 * gate one another.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Boss behaviour built on FauxGravityBody, whose m_Attractor pulls it to the planet each physics
/// step.
/// </summary>
public class EnemyBossAI : FauxGravityBody
{
	#region variables
    public bool canBeKnockedBack = true;
	public bool isShieldUp;
	public GameObject shieldModel; 

	public DropTreasureManager.ItemType treasureDropType;
    public int quantity;
	public int treasureDropChance;
    public int weaponId = -1;
	public EnemySpawnData spawnData;
	public GameObject slashFX_prefab;
	public GameObject DropItem_Prefab;
    public float			f_MaxSpeed = 5.0f;		// maximum speed to move at
    public float			f_Force = 10.0f;		// force to add as its moving
    /// <summary>
    /// Multiplier on Time.deltaTime in Update; the scaled step is clamped to 0.066 seconds.
    /// </summary>
    protected float			timeScale = 1.0f;
    /// <summary>
    /// Scaled frame step from the last Update, subtracted from thinkTime.
    /// </summary>
    protected float			t = 0.033f;
    /// <summary>
    /// Seconds left before the idle animation cycle moves to its next step.
    /// </summary>
    protected float			thinkTime = 0.35f; 
    public float			totalHitpoints = 100f;
    public float 			hitpoints = 100f;
    public int				base_damage = 3;
    public bool				isMelee = true;
    public int				monster_id = -1;
	private Rigidbody		mRigidbody;
    /// <summary>
    /// Step of the idle cycle: 0 plays attack, 1 plays walk, and any other value plays idle and
    /// resets to 0.
    /// </summary>
    protected int			thinkState;

	/// <summary>
	/// Health percentages that trigger a teleport; entry i pairs with CombatStateDone[i], so both
	/// arrays need the same length.
	/// </summary>
	public float[] 			CombatHealthStates;
	public bool[] 			CombatStateDone;
	/// <summary>
	/// True from a health-threshold teleport until its sequence ends; ApplyDamage ignores every hit
	/// while it is set.
	/// </summary>
	public bool 			isChangingState = false;
    public GameObject		teleportPointsParentGO;
    /// <summary>
    /// Children of teleportPointsParentGO, in child order; index 0 and 1 are the left and right
    /// return points.
    /// </summary>
    GameObject[]			teleportPointsList;
	public GameObject 		teleportParticlePrefab;
	/// <summary>
	/// Destination chosen by the current teleport.
	/// </summary>
	private GameObject 		teleport_to;

    public bool				hasSkill;
	public GameObject 		skillFXPrefab;
    public GameObject[]		skillParticlePrefab;
	/// <summary>
	/// Skill data looked up from skill_id; the other skill_* arrays are read with the same index.
	/// </summary>
	private Skill[] 		skill_list;
    public int[]			skill_id;
	public bool[]			skillTypeMelee;
	public int[]			skill_damage;
	public float[]			skillDamageInterval;
    public string[]			skillAnimName;
    public AnimationState[]	skillAnimationStates;
	public int[]			skill_effect_id;
	public int[]			skill_proc_chance;
	public MultiDimensionalInt[]	proc_sequence;
	/// <summary>
	/// Set when a skill fires and cleared by _skillCooldownHandler after that skill's cooldown.
	/// </summary>
	public bool[]			isSkillInCooldown;
	public bool				isMoving = false;
	/// <summary>
	/// True while a skill or teleport runs; it blocks the idle cycle, chasing and new skill
	/// triggers.
	/// </summary>
	public bool				isSkilling = false;
	/// <summary>
	/// Length of the current cast in seconds, set for skills and teleports.
	/// </summary>
	public float			currentSkillCastingDelay = 0f;

	private List<int>		npc_quest_list;
	/// <summary>
	/// Weighted bag from the last roll; every roll replaces it with a newly built bag.
	/// </summary>
	private URandom.ShuffleBagCollection<float> thebag;
	private static Dictionary<string, int> vv;
	public int baseBasicDamage = 5;
	public int baseVit = 5;
	public int baseDex = 5;
	public int baseHit = 5;
	private int baseDodge = 1;
	private float baseCrit = 5f;
	private float baseDef = 0.05f;
	private UnityRandom urand = new UnityRandom();
    private int mGravityID;
    private bool				_moveToTarget;
    /// <summary>
    /// Chase flag read by Update and FixedUpdate; setting it also switches the animation FSM
    /// between run and idle, unless a skill is playing.
    /// </summary>
    public bool moveToTarget {
        get {
            return _moveToTarget;
        }
        set {
            _moveToTarget = value;
			if(!isSkilling) {
				if(_moveToTarget) {
					animationControl((int)SevenConstants.MonsterAnimState.MOVE);
				}
				else {
					animationControl((int)SevenConstants.MonsterAnimState.IDLE);
				}
			}
        }
    }

	/* heads up display*/
	private HUDText hudtext;
	private HUDText hudtextdamage;
	public GameObject hudTextPrefab;
	public GameObject hudTextDamagePrefab;

	public bool isHit = false;
	/// <summary>
	/// Facing, either "right" or "left"; FixedUpdate flips the model only when the wanted facing
	/// differs from this.
	/// </summary>
	private string currDir = "right";

	public bool isDead = false;
	// The running skill animation, stopped when the boss dies.
	private Coroutine skillAnimRoutine;
	/// <summary>
	/// Set while a facing flip is in progress; FixedUpdate adds no force until Rotation clears it.
	/// </summary>
	private bool isRotating = false;

	/// <summary>
	/// Duration in seconds of a facing flip; delayedSkill2Call also waits slightly longer than
	/// this.
	/// </summary>
	private float rotationSpeed = 0.25f;	
	public int expToGive = 3;
	/// <summary>
	/// While true, FixedUpdate does not chase; teleports and the second skill set it back to false.
	/// </summary>
	public bool canAttack = false;
	private bool isAttacking = false;

	public int currentFaceDirection;

	public GameObject playerTarget;
	public Transform htTarget;

	public GameObject go_Character;
	public GameObject go_Animation;
	public GameObject go_HitBox;

	public GameObject rangedTarget;
	public GameObject rangedParticlePrefab;

	/* animation */
	private AnimationState idleAnimation;
	private AnimationState walkAnimation;
	private AnimationState attackAnimation;
    public float			normalAttackDamageSeqDelay = 1.0f;
    public float			attackSequenceLength = 1.0f;
	private AnimationState deathAnimation;

	public string idleAnimName;
	public string walkAnimName;
	public string attackAnimName;
	public string deathAnimName;

    public float aggroDuration = 3.0f;

	public int[] itemDropRate; 
	public int[] itemDropId;
	public int[] itemDropType;

	public GameObject item_drop_armor;
	public GameObject item_drop_boots;
	public GameObject item_drop_cloak;
	public GameObject item_drop_weapon;

	/* FSM */
	private PlayMakerFSM FSMAnimationControl;
	private PlayMakerFSM FSMAggroHandler;
	private PlayMakerFSM FSMRangeFinder;
	private PlayMakerFSM FSMHitboxRangeFinder;
	private PlayMakerFSM FSMAttackHandler;
	private PlayMakerFSM FSMAttackRangeHandler;

	private PlayMakerFSM[] internalFSM;
    private EnemySkillManager skillManager;
    /// <summary>
    /// Sign and size of the chase force; it keeps its last value between physics steps.
    /// </summary>
    private float force_direction;
	
    private bool			isUpperHemishpere = true;

	public GameObject 		itemDropParentPrefab;
	public GameObject		itemDropPrefab;
    public GameObject		deathPrefab;
    public GameObject		deathPrefabTarget;
    #endregion

    #region main functions
    /// <summary>
    /// Caches components and shared scene objects, then runs the setup steps. It needs spawnData,
    /// go_Animation with all four named clips, and teleportPointsParentGO to be assigned.
    /// </summary>
    void
    Start()
    {
        mRigidbody = this.GetComponent<Rigidbody>();
		idleAnimation = go_Animation.GetComponent<Animation>()[idleAnimName];
		walkAnimation = go_Animation.GetComponent<Animation>()[walkAnimName];
		attackAnimation = go_Animation.GetComponent<Animation>()[attackAnimName];
		deathAnimation = go_Animation.GetComponent<Animation>()[deathAnimName]; 

		attackAnimation = go_Animation.GetComponent<Animation>()[attackAnimName]; 
		// Overrides the inspector value with the real length of the attack clip.
		attackSequenceLength = attackAnimation.length;
		skillManager = this.GetComponent<EnemySkillManager>();
		
		isUpperHemishpere = spawnData.isUpperHemishpere;
        mGravityID = spawnData.mGravityID;
        // Every boss uses the first attractor held by the GameManager.
        m_Attractor = GameManager.instance.m_Attractor[0];
		itemDropParentPrefab = GameManager.instance.itemDropParentPrefab;
		deathPrefab = GameManager.instance.deathPrefab;
		deathPrefabTarget = GameManager.instance.deathPrefabTarget;
		
		initEventHandler();
		getQuestRelatedToMonster();
		initHudText();
		assignSkills();

		// Random.Range with int bounds excludes the upper bound, so this gives 0 or 1, and half of
		// the bosses start facing left after an almost instant 0.01 second flip.
		int randomDir = Random.Range(0, 2);
		if(randomDir == 1) {
			currDir = "left";
			isRotating = true;
			StartCoroutine(Rotation(go_Character.transform, new Vector3(0, 180, 0), 0.01f));
		}

		getFSMAttached();
		getTeleportPointsAttached();

		// Randomises the first step of the idle cycle to between 0 and 1 second.
		thinkTime = Random.Range(0f, 1f);
    }
    
    /// <summary>
    /// Unregisters the damage listener added in initEventHandler, so that later broadcasts do not
    /// reach a destroyed boss.
    /// </summary>
    void
	OnDestroy()
	{
        Messenger.RemoveListener<PlayerDamageVO>(SevenConstants.eventEnemyTakeDmg, ApplyDamage);
	}
    #endregion


	private void getTeleportPointsAttached() {
		// instantiate teleport points list
		teleportPointsList = new GameObject[teleportPointsParentGO.transform.childCount];
		for(int i=0;i< teleportPointsParentGO.transform.childCount; i++) {
			teleportPointsList[i] = teleportPointsParentGO.transform.GetChild(i).gameObject;
		}
	}

	/// <summary>
	/// Finds the state machines on this object and its children by their FsmName. A name that is
	/// not present leaves its field null, and the death path in OnApplyDamageToHitPoints disables
	/// five of them without a null check.
	/// </summary>
	private void getFSMAttached() {

		internalFSM = this.GetComponentsInChildren<PlayMakerFSM>();
		for(int i=0; i<internalFSM.Length; i++) {
			switch(internalFSM[i].FsmName) {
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
		// Only the named references are kept; the array from the search is released.
		internalFSM = null;
	}

	/// <summary>
	/// Turns a MonsterAnimState into the matching FSM event. Nothing happens if there is no
	/// animation FSM or the state is not one of the four.
	/// </summary>
	private void animationControl(int animationState) {
		if(FSMAnimationControl != null) {

			switch(animationState) {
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
	/// Collects the ids of quests whose monster_id matches this boss; the list is broadcast when
	/// the boss dies.
	/// </summary>
	private void getQuestRelatedToMonster() {
		QuestContainer container = new QuestContainer();
		npc_quest_list = new List<int>();
		for(int i = 0; i<container.quest_list.Count; i++) {
			QuestVO quest = container.quest_list[i];

			if(quest.monster_id == monster_id) {
				npc_quest_list.Add(quest.id);
			}
		}
	}

	/// <summary>
	/// Creates two HUD text widgets under the HUD root, both following htTarget: hudtext shows
	/// speech and misses, hudtextdamage shows damage numbers.
	/// </summary>
	private void initHudText() {
		GameObject hudGo = NGUITools.AddChild(HudRootCon.go, hudTextPrefab);
		GameObject hudGoDamage = NGUITools.AddChild(HudRootCon.go, hudTextDamagePrefab);

		UIFollowTarget uift = hudGo.GetComponentInChildren<UIFollowTarget>();
		UIFollowTarget uiftdamage = hudGoDamage.GetComponentInChildren<UIFollowTarget>();
		uift.target = htTarget;
		uiftdamage.target = htTarget;

		hudtext = hudGo.GetComponentInChildren<HUDText>();
		hudtextdamage = hudGoDamage.GetComponentInChildren<HUDText>();
	}

	/// <summary>
	/// Builds skill_list and the animation state for each skill_id. skillAnimName needs an entry
	/// for every skill, and if skillAnimationStates is already assigned it must be at least as long
	/// as skill_id.
	/// </summary>
	private void assignSkills() {
		if(hasSkill && skill_id != null && skill_id.Length > 0) {
			skill_list = new Skill[skill_id.Length];
			SkillManager sm = new SkillManager();

			for(int i=0;i<skill_id.Length;i++) {
				skill_list[i] = CommonUtils.getSkillById(skill_id[i]);
			}

			if(skillAnimationStates == null) {
				skillAnimationStates = new AnimationState[skill_id.Length];
			}

			for(int i=0;i<skill_id.Length;i++) {
				skillAnimationStates[i] = go_Animation.GetComponent<Animation>()[skillAnimName[i]]; 
			}
		}
	}

    void
    Update () {
		// Example: at 60 fps with timeScale 1 the step is about 0.0167; a 0.2 second hitch is
		// clamped to 0.066.
		t = Mathf.Clamp(Time.deltaTime * timeScale, 0.0f, 0.066f);
		thinkTime -= t;
		
		if (thinkTime < 0.0f) {
			// The cycle runs only when the boss is neither chasing nor skilling: attack for one
			// clip length, walk for three walk lengths, idle for one idle length, and then again
			// from the start.
			if(!moveToTarget && !isSkilling) {
				switch (thinkState) {
				case 0:
					go_Animation.GetComponent<Animation>().CrossFade(attackAnimation.name, 0.2f); 
					thinkState++;
					thinkTime = attackAnimation.length;
					break;
					
				case 1:
					go_Animation.GetComponent<Animation>().CrossFade(walkAnimation.name, 0.2f); 
					thinkState++; thinkTime = walkAnimation.length * 3;
					break;
					
				default:
					go_Animation.GetComponent<Animation>().CrossFade(idleAnimation.name, 0.2f); 
					thinkTime = idleAnimation.length;
					thinkState = 0;
					break;
				}
			}
		}
    }
    
    /// <summary>
    /// Applies faux gravity on every physics step, then adds chase force only while all the gating
    /// flags allow it and the speed is below f_MaxSpeed.
    /// </summary>
    void
	FixedUpdate()
	{
		if (m_Attractor != null) {
			m_Attractor.Attract(this);
		}
		
		// No chasing while attacking, turning, skilling or dead. Force is added only below f_MaxSpeed.
		if(moveToTarget == true && playerTarget != null && canAttack == false && isRotating == false && isSkilling == false && isDead == false) {
			Transform characterTransform = go_Character.transform;
			if(mRigidbody.velocity.magnitude < f_MaxSpeed) {
				// Rounding means an x gap under 0.5 counts as zero; then neither branch runs,
				// force_direction keeps its previous value, and that force is still added below.
				float distX = Mathf.Round(playerTarget.transform.position.x - this.transform.position.x);
				
				if(distX != 0 &&
				   playerTarget.transform.position.x > this.transform.position.x) {

					// On the lower hemisphere the force sign is reversed for the same world-x
					// side. Each flip is a relative 180-degree yaw, so it toggles the facing.
					if(isUpperHemishpere) {
						force_direction = f_Force;


						if(currDir.Equals("right") == false) {
							currDir = "right";
							isRotating = true;
							StartCoroutine(Rotation(characterTransform, new Vector3(0, 180, 0), rotationSpeed));
						}
					}
					else {
						force_direction = -f_Force;
						
						if(currDir.Equals("left") == false) {
							currDir = "left";
							isRotating = true;
							StartCoroutine(Rotation(characterTransform, new Vector3(0, 180, 0), rotationSpeed));
						}
					}
				}
				else if(distX != 0 &&
				        playerTarget.transform.position.x < this.transform.position.x) {
					if(isUpperHemishpere) {
						force_direction = -f_Force;
						
						if(currDir.Equals("left") == false) {
							currDir = "left";
							isRotating = true;
							StartCoroutine(Rotation(characterTransform, new Vector3(0, 180, 0), rotationSpeed));
						}
					}
					else {
						force_direction = f_Force;
						
						
						if(currDir.Equals("right") == false) {
							currDir = "right";
							isRotating = true;
							StartCoroutine(Rotation(characterTransform, new Vector3(0, 180, 0), rotationSpeed));
						}
					}
				}

				if(isMoving == false) {
					animationControl((int)SevenConstants.MonsterAnimState.MOVE);
					isMoving = true;
				}
				// Pushes along the body's local right axis, rotated into world space.
				mRigidbody.AddForce(this.transform.rotation * Vector3.right * force_direction);
			}
		}
	}
    #region utility functions
    /// <summary>
    /// Slerps the transform by the relative rotation degrees over time seconds. Example: time 0.25
    /// gives rate 4, so t reaches 1 after about 0.25 s. Quaternion.Slerp clamps t, so overshooting
    /// the last frame lands exactly on the end rotation. It clears isRotating at the end.
    /// </summary>
    private IEnumerator Rotation(Transform thisTransform, Vector3 degrees, float time) {

		Quaternion startRotation = thisTransform.rotation;
		Quaternion endRotation = thisTransform.rotation * Quaternion.Euler(degrees);
		float rate = 1.0f / time;
		float t = 0.0f;
		
		while(t < 1.0f) {
			t += Time.deltaTime * rate;
			thisTransform.rotation = Quaternion.Slerp(startRotation, endRotation, t);
			yield return null;
		}
		isRotating = false;
	}

    private void initEventHandler()
    {
        Messenger.AddListener<PlayerDamageVO>(SevenConstants.eventEnemyTakeDmg, ApplyDamage);
    }

    /// <summary>
    /// Fires at most one skill per call: the first skill that is not in cooldown and has a proc
    /// chance other than -1 and wins its roll. skill_proc_chance and isSkillInCooldown need an
    /// entry for every skill in skill_list.
    /// </summary>
    public void DoSkillTriggerCheck()
    {
        if (hasSkill && !isSkilling) {
            for (int i = 0; i < skill_list.Length; i++) {
                int proc_chance = skill_proc_chance[i];
                if (proc_chance != -1 && !isSkillInCooldown[i]) {

                    Dictionary<float, int> procBag = new Dictionary<float, int>();
                    // Key 1 (fire) is weighted by the proc chance and key 2 by the rest of 100,
                    // with at least 1. Example: 30 gives 30 against 70; 100 gives 100 against 1.
                    procBag[1f] = skill_proc_chance[i];
                    procBag[2f] = ((100 - skill_proc_chance[i] <= 0) ? 1 : 100 - skill_proc_chance[i]);
                    thebag = urand.ShuffleBag(procBag);

                    if (thebag.Next() == 1f) {
                        if(SevenDebug.DEBUG) {
                            Debug.Log("Has used skill " + (i + 1));
                        }
                        isSkillInCooldown[i] = true;
                        isSkilling = true;
                        StartCoroutine(_skillCooldownHandler(i, skill_list[i].skillCD));
                        GameObject skillFX = (GameObject)Instantiate(skillFXPrefab, go_Character.transform.position, go_Character.transform.rotation);
                        skillFX.transform.parent = go_Character.transform;
                        go_Animation.GetComponent<Animation>().Stop();

                        // Skill index 1 uses the teleporting sequence, started by name so that
                        // CancelTeleportSequence can stop it by name. Other skills keep their
                        // handle so that death can stop them.
                        if (i == 1) {
                            StartCoroutine("SKSkill2Sequence");
                        }
                        else {
                            skillAnimRoutine = StartCoroutine(_playSkillAnim(i, skill_damage[i]));
                        }
                        return;
                    }
                }
            }
        }
    }
    
	private IEnumerator _skillCooldownHandler(int skill_idx, float cooldownDuration) {
		yield return new WaitForSeconds(cooldownDuration);
		isSkillInCooldown[skill_idx] = false;
	}
	
	private void skillFXDelay() {
		skillManager.ShowSkillFX();
	}

	/// <summary>
	/// Plays skill skill_idx. After skillDamageInterval seconds it deals melee damage or fires a
	/// projectile, and it clears isSkilling when the clip ends. Example: a 2.5 s clip with a 1.0 s
	/// interval hits at 1.0 s and frees the boss at 2.5 s.
	/// </summary>
	private IEnumerator _playSkillAnim(int skill_idx, int damage) {
		hudtext.Add("This is the end! Prepare to Vanish!", new Color(1f, 0.3f, 0.2f), 2f);
        if (skillManager) {
            // Effects from EnemySkillManager show one second into the cast.
            Invoke("skillFXDelay", 1f);	
        }
        go_Animation.GetComponent<Animation>().CrossFade(skillAnimationStates[skill_idx].name, 0.2f); 
		currentSkillCastingDelay = skillAnimationStates[skill_idx].length;
		yield return new WaitForSeconds(skillDamageInterval[skill_idx]);
		if(skillTypeMelee[skill_idx]) {
			applyDamageToTargets(damage);
		}
		else {
			fireProjectile(damage, skill_idx);
		}
		yield return new WaitForSeconds(skillAnimationStates[skill_idx].length - skillDamageInterval[skill_idx]);
		isSkilling = false;
	}

	/// <summary>
	/// Basic melee hit. The hit rating is half of baseDex, truncated (baseDex 5 gives 2), and it is
	/// sent as {hitRating, base_damage} to the root object of the target.
	/// </summary>
	public void applyDamageToTargets() {
        if(playerTarget == null) {
            return;
        }
		int hitRating = (int)(this.baseDex * 0.5f);
        
		Messenger.Broadcast<EnemyDamageVO>(SevenConstants.eventPlayerTakeDmg, new EnemyDamageVO(playerTarget.transform.root.gameObject, new int[]{ hitRating, base_damage}));
	}

	/// <summary>
	/// Skill melee hit. The hit rating is 65% of baseDex, truncated (baseDex 5 gives 3), with the
	/// skill's damage.
	/// </summary>
	public void applyDamageToTargets(int damage) {
        if(playerTarget == null) {
            return;
        }
		int hitRating = (int)(this.baseDex * 0.65f);

		Messenger.Broadcast<EnemyDamageVO>(SevenConstants.eventPlayerTakeDmg, new EnemyDamageVO(playerTarget.transform.root.gameObject, new int[]{ hitRating, damage}));
	}

	/// <summary>
	/// Spawns a pooled projectile for the skill at rangedTarget. It runs only when both
	/// rangedTarget and rangedParticlePrefab are set, but it uses skillParticlePrefab[skill_idx].
	/// The projectile shares this boss's attractor, so it follows the same gravity.
	/// </summary>
	private void fireProjectile(int damage, int skill_idx) {
        if(isDead) {
            return;
        }

		if(skillParticlePrefab == null || skillParticlePrefab.Length == 0) {
			return;
		}

		if(rangedTarget != null && rangedParticlePrefab != null) {
			GameObject particle = GenericObjectPooling.instance.getPooledObject(skillParticlePrefab[skill_idx]); 
            if (particle == null) {
                return;
            }
			particle.SetActive(true);
			particle.transform.position = rangedTarget.transform.position;
			particle.transform.rotation = rangedTarget.transform.rotation;
			FauxGravityBody fgb = particle.GetComponent<FauxGravityBody>();
			fgb.m_Attractor = m_Attractor;

			int hit_rating = (int)(this.baseDex * 0.65f);
			ParticleBaseController pbc = particle.GetComponent<ParticleBaseController>();
			pbc.damage = damage;
			pbc.hit_rating = hit_rating;
			pbc.crit_rating = (int)this.baseCrit;
		}
	}
	
	/// <summary>
	/// Basic ranged attack from rangedParticlePrefab, using baseHit instead of a rating derived
	/// from baseDex.
	/// </summary>
	private void fireProjectile() {
		if(rangedTarget != null && rangedParticlePrefab != null) {
			GameObject particle = GenericObjectPooling.instance.getPooledObject(rangedParticlePrefab);
			if(particle == null) {
				return;
			}
			particle.SetActive(true);
			particle.transform.position = rangedTarget.transform.position;
			particle.transform.rotation = rangedTarget.transform.rotation;
			FauxGravityBody fgb = particle.GetComponent<FauxGravityBody>();
			fgb.m_Attractor = m_Attractor;

			ParticleBaseController pbc = particle.GetComponent<ParticleBaseController>();
			pbc.damage = base_damage;
			pbc.hit_rating = baseHit;
			pbc.crit_rating = (int)this.baseCrit;
		}
	}

	/// <summary>
	/// Receives every enemy-damage broadcast. damageData holds, in order: int[] {hit rating,
	/// damage, crit rate}, the attack-type string, a collision flag, and the attacking GameObject.
	/// </summary>
	public void ApplyDamage(PlayerDamageVO damageVO) {
		// Example: baseDex 5 gives a dodge of 2.
		baseDodge = (int)(this.baseDex * 0.45f);

		if(isChangingState == true) {
			return;
		}

		ArrayList damageArray = damageVO.damageData;
		bool isCollision = (bool)damageArray[2];
		
		// A broadcast that is not a collision reaches every listener, so it counts only when it
		// names this boss as the target.
		if(isCollision == false && !damageVO.target.Equals(this.gameObject)) {
			return;
		}
		int[] damageStats = (int[])damageArray[0];
		string atkType = (string)damageArray[1];

		// Only counts while isHit is set or the attack is a particle, and only while hitpoints are
		// above zero, so hits after death are ignored.
		if(isHit == true || atkType.Equals("atktypeparticle")) {
			if(hitpoints > 0) {
				// Example: hit rating 1 and dodge 2 give 50; hit rating 3 gives 150, which is
				// clamped to 99.
				int hitChance = (int)((float)damageStats[0] / (float)baseDodge * 100f);
				hitChance = hitChance > 100 ? 99 : hitChance;

				Dictionary<float, int> hitBag = new Dictionary<float, int>();
				// Key 1 (miss) gets the remaining percentage and key 2 (hit) gets hitChance.
				// Example: 99 gives 1 against 99.
				hitBag[1f] = 100 - hitChance <= 0 ? 1 : 100 - hitChance;
				hitBag[2f] = 100 - hitChance <= 0 ? 99 : hitChance;
				thebag = urand.ShuffleBag(hitBag);
				
				if(thebag.Next() == 2f) {
					//HIT!
					float totalDamage = Mathf.CeilToInt((float)damageStats[1] - baseDef * damageStats[1]);
					
					int critRate = damageStats[2];
					
					Dictionary<float, int> critBag = new Dictionary<float, int>();
					critBag[1f] = critRate;
					critBag[2f] = (100 - critRate <= 0 ? 1 : 100 - critRate);
					thebag = urand.ShuffleBag(critBag);


					// A guard-break attack lowers the shield before the shield check, so that same
					// hit deals full damage.
					if(isShieldUp == true && atkType.Equals("atktypeguardbreak")) {
						isShieldUp = false;
						shieldModel.SetActive(false);
                        hudtextdamage.Add("GUARD CRUSH!", Color.gray, 0);
					}
					
					if(isShieldUp) {
						totalDamage = 1;
					}


					if(thebag.Next() == 1f) {
						//CRIT!
						totalDamage = totalDamage * 1.5f;

                        if(isShieldUp) {
                            hudtextdamage.Add(totalDamage.ToString(), Color.gray, 0);
                        }
                        else {
                            hudtextdamage.Add(totalDamage.ToString(), Color.red, 0);
                        }
    
						float KBPower = 300;
                        if (canBeKnockedBack) {
                            // The knockback of 300 goes along the local right axis, with its sign
                            // taken from the player's facing.
                            if (PlayerManager.use.playerFaceDirection == 1) {
                                mRigidbody.AddForce(transform.rotation * Vector3.right * -KBPower);
                            } else {
                                mRigidbody.AddForce(transform.rotation * Vector3.right * KBPower);
                            }
                        }
						PlayerManager.use.mCamera.doShake(0.12f);
                    }
                    else {
                        
						if(isShieldUp) {
                            hudtextdamage.Add(totalDamage, Color.gray, 0);
						}
						else {
                            hudtextdamage.Add(totalDamage, Color.white, 0);
						}
					}

					// An idle boss without a target takes the attacker from damageData as its
					// target and starts chasing.
					if(moveToTarget == false && playerTarget == null) {
						moveToTarget = true;
						playerTarget = (GameObject)damageArray[3];
					}

                    OnApplyDamageToHitPoints(totalDamage);
                                       
					
				}
				else {
					//MISS
                    hudtext.Add("miss", Color.green, 0.1f);
					
				}
				
				
			}
		}
    }
    
    /// <summary>
    /// Tells the GameManager about the boss's spawn group first, then waits for the death clip
    /// before the drops and the removal.
    /// </summary>
    private IEnumerator PlayDeathSequence () {
		if(spawnData != null) {
			GameManager.instance.onCheckNextMonsterSpawn(spawnData.spawnGroup);
		}

        yield return new WaitForSeconds(deathAnimation.length);

        ShowDrops();
	}

	/// <summary>
	/// Rolls the treasure drop out of 100. Example: a chance of 25 weighs 25 against 75. With or
	/// without a drop, it then starts _destroyMe.
	/// </summary>
	public void ShowDrops() {
		if(treasureDropChance > 0) {
			Dictionary<float, int> dropBag = new Dictionary<float, int>();
			dropBag[1f] = treasureDropChance;
			dropBag[2f] = 100 - treasureDropChance;
			thebag = urand.ShuffleBag(dropBag);
			
			if(thebag.Next() == 1f) {
            
				GameObject child = NGUITools.AddChild(TreasureAnimCon.go, DropItem_Prefab);
				DropTreasureManager dtm = child.GetComponent<DropTreasureManager>();
				if(dtm != null) {
					dtm.treasureType = treasureDropType;
					dtm.quantity = quantity;
                    dtm.weaponId = weaponId;
					GameManager.instance.AddTreasureToList(dtm);
					child.SetActive(true);
				}
			}
		}
		
		StartCoroutine("_destroyMe");
	}

	/// <summary>
	/// Maps rarities 2 to 5 to pooled highlight effects; any other value gives null.
	/// </summary>
	private GameObject getRarityFX(int rarity) {
		switch(rarity) {
		case 2:
			return GenericObjectPooling.instance.getPooledObject(GameManager.instance.item_drop_rare_prefab);

		case 3:
			return GenericObjectPooling.instance.getPooledObject(GameManager.instance.item_drop_epic_prefab);

		case 4:
			return GenericObjectPooling.instance.getPooledObject(GameManager.instance.item_drop_mythical_prefab);

		case 5:
			return GenericObjectPooling.instance.getPooledObject(GameManager.instance.item_drop_legendary_prefab);
		}

		return null;
	}

	/// <summary>
	/// Rolls a rarity with weights 25, 25, 20, 15 and 15 for rarities 1 to 5. Rarity 1 returns the
	/// equipment with only its rarity set. Higher rarities first add random bonus stats and then
	/// scale every positive value.
	/// </summary>
	private Equipment onGetRarityStats(Equipment equipment) {
		Dictionary<float, int> rarityBag = new Dictionary<float, int>();
		rarityBag[1f] = 25;
		rarityBag[2f] = 25;
		rarityBag[3f] = 20;
		rarityBag[4f] = 15;
		rarityBag[5f] = 15;
		thebag = urand.ShuffleBag(rarityBag);

		int rarity = (int)thebag.Next();
		equipment.rarity = rarity;

		if(rarity == 1) {
			return equipment;
		}

		float rarity_multiplier = 1f;
		int max_bonus_stat = 0;
		int max_bonus_def_stat = 0;
		int max_bonus_attribute = 0;

		switch(rarity) {
		case 2:
				rarity_multiplier = 1.10f;
				max_bonus_stat = 2;
				max_bonus_def_stat = 1;
				max_bonus_attribute = 2;
				equipment = onGenerateRandomBonusStat(equipment, max_bonus_stat, max_bonus_def_stat, max_bonus_attribute);
			break;
			
		case 3:
				rarity_multiplier = 1.30f;
				max_bonus_stat = 3; 
				max_bonus_def_stat = 1;
				max_bonus_attribute = 3;
				equipment = onGenerateRandomBonusStat(equipment, max_bonus_stat, max_bonus_def_stat, max_bonus_attribute);
			break;
			
		case 4:
				rarity_multiplier = 1.60f;
				max_bonus_stat = 5;
				max_bonus_def_stat = 2;
				max_bonus_attribute = 5;
				equipment = onGenerateRandomBonusStat(equipment, max_bonus_stat, max_bonus_def_stat, max_bonus_attribute);
			break;
			
		case 5:
				rarity_multiplier = 2.00f;
				max_bonus_stat = 6;
				max_bonus_def_stat = 3;
				max_bonus_attribute = 7;
				equipment = onGenerateRandomBonusStat(equipment, max_bonus_stat, max_bonus_def_stat, max_bonus_attribute);
			break;
		}

		// Only positive values are scaled, rounding up. Example: min_damage 7 at rarity 3 is 7 ×
		// 1.3 = 9.1, which becomes 10. Zero and negative values stay as they are.
		equipment.min_damage = equipment.min_damage > 0 ? Mathf.CeilToInt((float)equipment.min_damage * rarity_multiplier) : equipment.min_damage;
		equipment.max_damage = equipment.max_damage > 0 ? Mathf.CeilToInt((float)equipment.max_damage * rarity_multiplier) : equipment.max_damage;
		equipment.defense = equipment.defense > 0 ? Mathf.CeilToInt((float)equipment.defense * rarity_multiplier) : equipment.defense;
		// A weapon scales bonus_stats; every other type scales defense_bonus_attributes.
		if(equipment.equipment_type == (int)EQUIPMENT_TYPE.WEAPON) {
			for(int i=0;i<equipment.bonus_stats.Length; i++) {
				equipment.bonus_stats[i] = equipment.bonus_stats[i] > 0 ? Mathf.CeilToInt((float)equipment.bonus_stats[i] * rarity_multiplier) : equipment.bonus_stats[i];
			}
		}
		else {
			for(int i=0;i<equipment.defense_bonus_attributes.Length; i++) {
				equipment.defense_bonus_attributes[i] = equipment.defense_bonus_attributes[i] > 0 ? Mathf.CeilToInt((float)equipment.defense_bonus_attributes[i] * rarity_multiplier) : equipment.defense_bonus_attributes[i];
			}
		}
		return equipment;
	}

	/// <summary>
	/// Walks the slots in order and gives each a 90% chance of a new bonus until the cap is
	/// reached. Weapons are capped by max_bonus_stat and other types by max_bonus_def_stat. Slots
	/// after the cap keep their old values.
	/// </summary>
	private Equipment onGenerateRandomBonusStat(Equipment equipment, int max_bonus_stat, int max_bonus_def_stat, int max_bonus_attribute) {
		Dictionary<float, int> bonusBag = new Dictionary<float, int>();
		int counter = 0;
		if(equipment.equipment_type == (int)EQUIPMENT_TYPE.WEAPON) {
			for(int i=0;i<equipment.bonus_stats.Length;i++) {
				if (counter < max_bonus_stat) {
                    bonusBag[1f] = 90;
                    bonusBag[2f] = 10;
                    thebag = urand.ShuffleBag(bonusBag);

                    if (thebag.Next() == 1f) {
                        // The int version of Random.Range excludes the upper bound: rarity 2 (max
                        // 2) always gives 1, and rarity 5 (max 7) gives 1 to 6.
                        equipment.bonus_stats[i] = Random.Range(1, max_bonus_attribute);
                        counter++;
                    }
                }
            }
		}
		else {
			for(int i=0;i<equipment.defense_bonus_attributes.Length;i++) {
				if (counter < max_bonus_def_stat) {
                    bonusBag[1f] = 90;
                    bonusBag[2f] = 10;
                    thebag = urand.ShuffleBag(bonusBag);

                    if (thebag.Next() == 1f) {
                        equipment.defense_bonus_attributes[i] = Random.Range(1, max_bonus_attribute);
                        counter++;
                    }
                }
            }
		}

		return equipment;
	}
	
    /// <summary>
    /// Yields once, then leaves the death effect at the boss's pose and destroys the boss.
    /// OnDisable and OnDestroy then remove the indicator and the damage listener.
    /// </summary>
    private IEnumerator _destroyMe() {
        yield return new WaitForSeconds(0);

		GameObject child = NGUITools.AddChild(deathPrefabTarget, deathPrefab);
		child.SetActive(true);

        child.transform.position = transform.position;
        child.transform.rotation = transform.rotation;

        Destroy(gameObject);
    }

    /// <summary>
    /// Subtracts the damage and adds it, truncated, to the level total; a crit of 1.5 adds 1. At
    /// zero or below it runs the death steps; otherwise it checks the health thresholds for a
    /// teleport.
    /// </summary>
    private void OnApplyDamageToHitPoints(float damageToTake) {
        hitpoints = hitpoints - damageToTake;

		if(GameManager.instance) {
			GameManager.instance.TotalDamageInLevel += (int)damageToTake;
		}

        if (slashFX_prefab != null) {
            GameObject obj = GenericObjectPooling.instance.getPooledObject(slashFX_prefab);
            // An exhausted pool returns null, and then no slash effect is shown.
            if (obj != null) {
                Vector3 pos = this.transform.position;
                pos.y += 0.3f;
                obj.transform.position = pos;
                obj.SetActive(true);
            }
        }

        if (hitpoints <= 0) {

            isDead = true;
            // Stops a running skill animation so that it cannot deal damage or clear flags after
            // death; the second skill's sequence checks isDead itself.
            if (skillAnimRoutine != null) StopCoroutine(skillAnimRoutine);
            Messenger.Broadcast<List<int>>(SevenConstants.eventQuestMonsterDeath, npc_quest_list);
            Messenger.Broadcast<int>(SevenConstants.eventPlayerGetExp, expToGive);

			// Moves the hitbox down to a local y of -2.
			Vector3 pos = go_HitBox.transform.localPosition; 
			pos.y = -2f; 
			go_HitBox.transform.localPosition = pos;
            animationControl((int)SevenConstants.MonsterAnimState.DEATH);
            FSMAggroHandler.enabled = false;
            FSMRangeFinder.enabled = false;
            FSMHitboxRangeFinder.enabled = false;
            FSMAttackHandler.enabled = false;
            FSMAttackRangeHandler.enabled = false;

            StartCoroutine(PlayDeathSequence());
        }
		else if(isChangingState == false && isSkilling == false) {
			// Example: with 100 total, thresholds {70, 40}, and a hit down to 65, 65% is below 70,
			// so that state is marked and a teleport starts. The break allows one teleport per
			// hit, so a drop straight to 30 triggers the 40 state only on a later hit.
			for(int i=0;i<CombatHealthStates.Length; i++) {
				float currentLifePerc = (hitpoints/totalHitpoints) * 100;
				if(SevenDebug.DEBUG) {
					Debug.Log("Current life: " + currentLifePerc);
				}
				if(currentLifePerc < CombatHealthStates[i] && CombatStateDone[i] == false) {
					isChangingState = true;
					CombatStateDone[i] = true;
					DoTeleportSequence();
					break;
				}
			}
		}
    }

	/// <summary>
	/// Starts a teleport to a random teleport point. It blocks other actions through isSkilling and
	/// leaves a teleport effect at the current position.
	/// </summary>
	private void DoTeleportSequence() {
		isSkilling = true;
		currentSkillCastingDelay = 1f;
		hudtext.Add("You wont get away with this!", new Color(1f, 0.3f, 0.2f), 2f);

		// Equal integer weights. Example: 3 points give 33 each, with keys 1 to 3. At least one
		// teleport point is needed.
		int divider = 100 / teleportPointsList.Length;
		Dictionary<float, int> teleportBag = new Dictionary<float, int>();
		for(int i=0;i<teleportPointsList.Length;i++) {
			teleportBag[(i+1)] = divider;
		}
		thebag = urand.ShuffleBag(teleportBag);

		int teleportPosition = (int)thebag.Next();
		// Fallback destination if no key matches a point.
		teleport_to = go_Character;

		for(int i=0;i<teleportPointsList.Length;i++) {
			if((i+1).Equals(teleportPosition)) {
				teleport_to = teleportPointsList[i];
				break;
			}
		}

		GameObject teleportParticle = (GameObject)Instantiate(teleportParticlePrefab, go_Character.transform.position, go_Character.transform.rotation);
		teleportParticle.transform.parent = deathPrefabTarget.transform;

		canAttack = false;
		go_Animation.GetComponent<Animation>().Stop();
		StartCoroutine(_teleportSequenceHandler());
	}

	/// <summary>
	/// Plays the attack clip for 0.2 s, hides the model for 0.4 s, moves to the destination with an
	/// effect there, and shows the model again after 0.2 s. It then clears the flags and chains
	/// into the second skill.
	/// </summary>
	private IEnumerator _teleportSequenceHandler() {
		go_Animation.GetComponent<Animation>().CrossFade(attackAnimation.name, 0.2f); 
		yield return new WaitForSeconds(0.2f);
		go_Animation.SetActive(false);
		yield return new WaitForSeconds(0.4f);

		GameObject teleportParticle = (GameObject)Instantiate(teleportParticlePrefab, teleport_to.transform.position, teleport_to.transform.rotation);
		teleportParticle.transform.parent = deathPrefabTarget.transform;

		this.gameObject.transform.position = teleport_to.transform.position;
		this.gameObject.transform.rotation = teleport_to.transform.rotation;
		yield return new WaitForSeconds(0.2f);
		go_Animation.SetActive(true);
		isSkilling = false;
		isChangingState = false;
		animationControl((int)SevenConstants.MonsterAnimState.MOVE);

		StartCoroutine(delayedSkill2Call());
	}

	/// <summary>
	/// Waits 0.30 s with the default rotationSpeed of 0.25, which is longer than a facing flip,
	/// then starts the second skill's sequence by name.
	/// </summary>
	private IEnumerator delayedSkill2Call() {
		yield return new WaitForSeconds(rotationSpeed + 0.05f);
		GameObject skillFXGO = (GameObject)Instantiate(skillFXPrefab, go_Character.transform.position, go_Character.transform.rotation);
		skillFXGO.transform.parent = go_Character.transform;
		go_Animation.GetComponent<Animation>().Stop();
		StartCoroutine("SKSkill2Sequence");
	}

	/// <summary>
	/// Stops the second skill's sequence and places the boss at point 0 when it faces left or point
	/// 1 when it faces right, so at least two points are needed. It shows the model and clears the
	/// skill and state flags.
	/// </summary>
	public void CancelTeleportSequence() {
		StopCoroutine("SKSkill2Sequence");
		if(currDir == "left") {
			teleport_to = teleportPointsList[0];
		}
		else {
			teleport_to = teleportPointsList[1];
		}

		this.gameObject.transform.position = teleport_to.transform.position;
		this.gameObject.transform.rotation = teleport_to.transform.rotation;
		hudtext.Add("Nyahahaha!", new Color(1f, 0.3f, 0.2f), 0.4f);
		
		go_Animation.SetActive(true);
		isSkilling = false;
		isChangingState = false;
	}

	/// <summary>
	/// Second skill: plays its clip and then fires a projectile that destroys itself after 2 s. It
	/// hides the model for 0.8 s and reappears at point 0 or 1 according to its facing.
	/// skillAnimationStates, skillParticlePrefab and skill_damage all need an entry at index 1.
	/// </summary>
	private IEnumerator SKSkill2Sequence() {

		if (isDead) {
			yield break;
		}

		hudtext.Add("Catch me if you can!", new Color(1f, 0.3f, 0.2f), 0.4f);
		// Reported cast time: the clip length plus one second.
		currentSkillCastingDelay =  skillAnimationStates[1].length + 1f;
		isSkilling = true;

		go_Animation.GetComponent<Animation>().CrossFade(skillAnimationStates[1].name, 0.2f); 
	
		yield return new WaitForSeconds(skillAnimationStates[1].length);

		
		GameObject particle = GenericObjectPooling.instance.getPooledObject(skillParticlePrefab[1]); 
		if(particle != null) {
			particle.SetActive(true);
			particle.transform.position = rangedTarget.transform.position;
			particle.transform.rotation = rangedTarget.transform.rotation;
			
			FauxGravityBody fgb = particle.GetComponent<FauxGravityBody>();
			fgb.m_Attractor = m_Attractor;
			
			ParticleBaseController pbc = particle.GetComponent<ParticleBaseController>();
			pbc.autoDestroy = true;
			pbc.particleLifeTime = 2f;
			pbc.damage = skill_damage[1];
			pbc.hit_rating = baseHit;
			pbc.crit_rating = (int)this.baseCrit;
		}

		isChangingState = false;
		canAttack = false;

		go_Animation.SetActive(false);
		yield return new WaitForSeconds(0.8f);

		if(currDir == "left") {
			teleport_to = teleportPointsList[0];
		}
		else {
			teleport_to = teleportPointsList[1];
		}

		this.gameObject.transform.position = teleport_to.transform.position;
		this.gameObject.transform.rotation = teleport_to.transform.rotation;
		hudtext.Add("Nyahahaha!", new Color(1f, 0.3f, 0.2f), 0.4f);
		
		go_Animation.SetActive(true);
		isSkilling = false;
		isChangingState = false;
	}
    #endregion

	// The indicator made on enable, destroyed on disable.
	private GameObject indicator;

	/// <summary>
	/// Creates the boss indicator from Resources under the HUD root. The scale is reset after
	/// re-parenting, and the sprite starts hidden while it follows this boss.
	/// </summary>
	private void OnEnable() {
        indicator = (GameObject)Instantiate(Resources.Load("UI/enemyIndicatorBoss", typeof(GameObject)));
        if(indicator) {
            indicator.transform.parent = HudRootCon.go.transform;
            indicator.transform.localScale = new Vector3(1,1,1);
            indicator.GetComponent<UI2DSprite>().enabled = false;
            UIFollowTarget uift = indicator.GetComponent<UIFollowTarget>();
            uift.target = this.transform;
        }
	}
	
	private void OnDisable() {
		Destroy(indicator);
	}
}
