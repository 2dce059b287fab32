/*
 * Drives one enemy on a faux-gravity planet. Until a target is detected it cycles idle, attack and
 * walk animations on a timer. After detection it pushes itself toward the target each physics
 * step, attacks with timed damage or projectiles, and rolls skill procs that have cooldowns. Flags
 * such as isAttacking, isSkilling, isRotating, isDead and isActive are shared by Update,
 * FixedUpdate and the coroutines, and each one gates the others. Damage arrives through the
 * eventEnemyTakeDmg message registered in Start. On death it broadcasts quest and experience
 * events, runs the drop sequence and destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Inherits m_Attractor from FauxGravityBody. Start replaces it with the planet attractor chosen by
/// mGravityID, and FixedUpdate pulls the body toward it on each physics step.
/// </summary>
public class BaseEnemyScript : FauxGravityBody
{
    #region test controller declarations
    /// <summary>
    /// Input axes lie in -1..1, so with m_Force 8 each property ranges from -8 to 8.
    /// </summary>
    public float HorizontalForce { get { return Input.GetAxis("Horizontal") * m_Force; } }
    public float VerticalForce { get { return Input.GetAxis("Vertical") * m_Force; } }
    #endregion

    /// <summary>
    /// Starts true; the only place this class sets it is a collision with an object tagged
    /// game_ground.
    /// </summary>
    public bool isGrounded = true;
    /// <summary>
    /// Cleared on death. While false, FixedUpdate returns at once, so attraction and chasing stop,
    /// and playAttackAnim refuses to start.
    /// </summary>
    public bool isActive = true;
    public int expToGive = 3;
    /// <summary>
    /// Start and assignSkills look up these clip names on mainChar's Animation, so each name must
    /// match a clip there.
    /// </summary>
    public string idleAnimName;
    public string walkAnimName;
    public string attackAnimName;
    public string deathAnimName;
    /// <summary>
    /// Created in Start from hudTextPrefab under the HUD root; it shows damage numbers, crits and
    /// misses.
    /// </summary>
    private HUDText hudtext;
    public GameObject hudTextPrefab;
    /// <summary>
    /// Start overwrites this field, deathPrefab and deathPrefabTarget with the GameManager's shared
    /// references, so values set in the inspector are replaced.
    /// </summary>
    public GameObject itemDropParentPrefab;
    public GameObject itemDropPrefab;
    public GameObject deathPrefab;
    public GameObject deathPrefabTarget;
    /// <summary>
    /// Projectiles spawn at this object's pose; both fireProjectile overloads do nothing while it
    /// is null.
    /// </summary>
    public GameObject rangedTarget;
    public GameObject rangedParticlePrefab;
    public Transform htTarget;

    private bool canAttack = true;
    /// <summary>
    /// Holds "right" or "left", the way the model faces. FixedUpdate compares it with the direction
    /// of travel to decide when to flip the model by 180 degrees.
    /// </summary>
    private string currDir = "right";
    private bool m_Jumping;
    private float move_force;
    /// <summary>
    /// The chase force is only added while the rigidbody's speed is below this value.
    /// </summary>
    public float m_MaxSpeed = 4.5f;
    public float m_Force = 8f;
    public float m_JumpSpeed = 5f;
    /// <summary>
    /// Seconds a facing flip takes during the chase; the random flip in Start uses 0.1 instead.
    /// </summary>
    private float rotationSpeed = 0.25f;
    /// <summary>
    /// When false, FixedUpdate inverts the sign of the chase force and the facing choice for the
    /// same target position.
    /// </summary>
    public bool isUpperHemishpere = true;

    /// <summary>
    /// When true, each finished attack or skill animation starts the next attack through
    /// checkIfAttackShouldLoop.
    /// </summary>
    public bool bolLoopAttackAnim;

    /// <summary>
    /// Can go below zero. Death runs once, because ApplyDamage ignores hits once this is no longer
    /// above zero.
    /// </summary>
    public float hitpoints = 100.0F;
    public int base_damage = 3;
    public GameObject mainChar;
    public GameObject target;
    /// <summary>
    /// Receivers of melee damage broadcasts; projectiles fire only while it is non-empty. Start
    /// replaces it with an empty list, and undetectTarget removes entries.
    /// </summary>
    public List<GameObject> targets;

    public bool isMelee = true; // melee attacks damage the targets directly, otherwise a projectile is fired

    /// <summary>
    /// Index into GameManager.instance.m_Attractor, used both for this body and for spawned drops.
    /// </summary>
    public int mGravityID;
    /// <summary>
    /// Compared with each quest's monster_id to collect the quests this enemy counts toward.
    /// </summary>
    public int monster_id = -1;

    public bool hasSkill;
    public GameObject skillFXPrefab;
    public GameObject[] skillParticlePrefab;
    private Skill[] skill_list;
    /// <summary>
    /// Parallel arrays indexed by skill slot. skill_id's length sets the slot count, and
    /// skillAnimName, skill_proc_chance, isSkillInCooldown, skill_damage, skillTypeMelee,
    /// skillDamageInterval and skillParticlePrefab are read at the same index.
    /// </summary>
    public int[] skill_id;
    public bool[] skillTypeMelee;
    public int[] skill_damage;
    public float[] skillDamageInterval;
    public string[] skillAnimName;
    public AnimationState[] skillAnimationStates;
    public int[] skill_effect_id;
    /// <summary>
    /// Proc weight out of 100 for each slot; -1 excludes the slot from rolling.
    /// </summary>
    public int[] skill_proc_chance;
    public MultiDimensionalInt[] proc_sequence;
    /// <summary>
    /// Set when a skill procs and cleared by _skillCooldownHandler after that skill's skillCD
    /// seconds.
    /// </summary>
    public bool[] isSkillInCooldown;

    /// <summary>
    /// True from a skill proc until its animation ends, and it makes playAttackAnim return early.
    /// </summary>
    private bool isSkilling;
    private bool isRotating;
    /// <summary>
    /// Set by playAttackAnim and cleared only by cancelAttackAnimation; while true, FixedUpdate
    /// does not chase.
    /// </summary>
    private bool isAttacking;
    /// <summary>
    /// While false, Update runs the idle think cycle; once true, FixedUpdate chases and
    /// playAttackAnim may run.
    /// </summary>
    private bool hasDetectedEnemy;
    private bool isDead;
    /// <summary>
    /// True while the hero is inside this enemy's hit box; melee damage in ApplyDamage applies only
    /// then.
    /// </summary>
    private bool isHit;
    // The running skill animation, stopped when the enemy dies.
    private Coroutine skillAnimRoutine;

    /// <summary>
    /// Rebuilt for every roll. Weight key 1f means the event happens and key 2f means it does not.
    /// </summary>
    private URandom.ShuffleBagCollection<float> thebag;
    /// <summary>
    /// Ids of quests whose monster_id matches, broadcast on death.
    /// </summary>
    private List<int> npc_quest_list;

    #region thinking ai
    /// <summary>
    /// 0 plays attack next, 1 plays walk, and any other value plays idle and resets to 0.
    /// </summary>
    protected int thinkState = 0;
    [HideInInspector]
    public int baseBasicDamage = 5;
    [HideInInspector]
    public int baseVit = 5;
    [HideInInspector]
    public int baseDex = 5;
    [HideInInspector]
    public int baseHit = 5;
    private int baseDodge = 1;
    private float baseCrit = 5f;
    /// <summary>
    /// Fraction removed from incoming damage before crits, so 0.05 removes 5 percent.
    /// </summary>
    private float baseDef = .05f;

    private UnityRandom urand = new UnityRandom();
    /// <summary>
    /// Multiplies the frame time fed to the think countdown.
    /// </summary>
    protected float timeScale = 1f;
    protected float t = 0.033f;
    protected float thinkTime = 0.35f;

    /// <summary>
    /// Seconds into the attack animation at which damage lands or the projectile fires.
    /// </summary>
    public float attackSeq1Len = 1.4f;

    private AnimationState idleAnimation;
    private AnimationState walkAnimation;
    private AnimationState attackAnimation;
    private AnimationState deathAnimation;
    #endregion

    /// <summary>
    /// Pairs with the AddListener in Start, so a disabled enemy stops receiving player damage
    /// broadcasts.
    /// </summary>
    void OnDisable()
    {
        Messenger.RemoveListener<PlayerDamageVO>(SevenConstants.eventEnemyTakeDmg, ApplyDamage);
    }

    void Start()
    {
        // Indexing Animation by a name with no clip yields null, and the later .name and .length
        // reads would then throw.
        idleAnimation = mainChar.GetComponent<Animation>()[idleAnimName];
        walkAnimation = mainChar.GetComponent<Animation>()[walkAnimName];
        attackAnimation = mainChar.GetComponent<Animation>()[attackAnimName];
        deathAnimation = mainChar.GetComponent<Animation>()[deathAnimName];

        targets = new List<GameObject>();
        // Looping keeps the walk playing across the many frames FixedUpdate re-plays it during a
        // chase.
        walkAnimation.wrapMode = WrapMode.Loop;
        initEventHandler();
        getQuestRelatedToMonster();
        mainChar.GetComponent<Animation>().Play(idleAnimation.name);

        // The HUD text instance lives under the NGUI root and tracks htTarget on screen.
        GameObject addInstance = NGUITools.AddChild(HudRootCon.go, hudTextPrefab);
        UIFollowTarget fto = addInstance.GetComponentInChildren<UIFollowTarget>();
        fto.target = htTarget;
        hudtext = addInstance.GetComponentInChildren<HUDText>();

        // A random first countdown of 0 to 1 second keeps enemies spawned together from switching
        // animations in lockstep.
        thinkTime = Random.Range(0f, 1f);

        m_Attractor = GameManager.instance.m_Attractor[mGravityID];
        itemDropParentPrefab = GameManager.instance.itemDropParentPrefab;
        deathPrefab = GameManager.instance.deathPrefab;
        deathPrefabTarget = GameManager.instance.deathPrefabTarget;

        // The int overload excludes the upper bound, so this yields 0 or 1 and half the enemies
        // start turned to face left.
        int randomDir = Random.Range(0, 2);
        if (randomDir == 1)
        {
            currDir = "left";
            isRotating = true;
            StartCoroutine(Rotation(mainChar.transform, new Vector3(0.0f, 180.0f, 0.0f), 0.1f));
        }

        assignSkills();
    }

    void initEventHandler()
    {
        Messenger.AddListener<PlayerDamageVO>(SevenConstants.eventEnemyTakeDmg, ApplyDamage);
    }

    void assignSkills()
    {
        if (hasSkill)
        {
            // Skills are only built when hasSkill is true and at least one id exists; otherwise
            // skill_list stays null.
            if (skill_id != null && skill_id.Length > 0)
            {
                skill_list = new Skill[skill_id.Length];
                SkillManager smanager = new SkillManager();
                for (int i = 0; i < skill_id.Length; i++)
                {
                    skill_list[i] = CommonUtils.getSkillById(skill_id[i]);
                }

                // An array assigned in the inspector is reused as-is, so it must be at least as
                // long as skill_id.
                if (skillAnimationStates == null)
                {
                    skillAnimationStates = new AnimationState[skill_id.Length];
                }

                for (int i = 0; i < skill_id.Length; i++)
                {
                    skillAnimationStates[i] = mainChar.GetComponent<Animation>()[skillAnimName[i]];
                }
            }
        }
    }

    void Update()
    {
        // A long frame counts as at most 0.066 s; a 0.2 s hitch advances the timer by only 0.066.
        t = Mathf.Clamp(Time.deltaTime * timeScale, 0.0f, 0.066f);

        if (!hasDetectedEnemy && !isDead)
        {
            thinkTime -= t;

            if (thinkTime < 0)
            {
                // Example with attack 1.0 s, walk 0.8 s and idle 2.0 s: attack plays for 1.0 s,
                // walk for 2.4 s and idle for 2.0 s, then the cycle repeats.
                switch (thinkState)
                {
                    case 0:
                        mainChar.GetComponent<Animation>().CrossFade(attackAnimation.name, 0.2f);
                        thinkState++;
                        thinkTime = attackAnimation.length;
                        break;

                    case 1:
                        mainChar.GetComponent<Animation>().CrossFade(walkAnimation.name, 0.2f);
                        thinkState++;
                        thinkTime = walkAnimation.length * 3;
                        break;

                    default:
                        mainChar.GetComponent<Animation>().CrossFade(idleAnimation.name, 0.2f);
                        thinkTime = idleAnimation.length;
                        thinkState = 0;
                        break;
                }
            }
        }
    }

    void FixedUpdate()
    {
        if (!isActive) return;

        if (m_Attractor != null)
        {
            // Attraction runs on every physics step while active, whether or not a target is
            // detected.
            m_Attractor.Attract(this);
        }

        // Above m_MaxSpeed no force is added, which caps the chase speed without clamping
        // velocity.
        if (GetComponent<Rigidbody>().velocity.magnitude < m_MaxSpeed && hasDetectedEnemy)
        {
            // Movement pauses while an attack is flagged or a facing flip is in progress.
            if (!isAttacking && !isRotating)
            {
                Transform mtransform = mainChar.transform;

                // Example: target at x 5, enemy at x 3, upper hemisphere gives +m_Force along the
                // local right axis and a facing of right; on the lower hemisphere the same
                // positions give -m_Force and left.
                if (target.transform.position.x > transform.position.x)
                {

                    if (isUpperHemishpere)
                    {
                        GetComponent<Rigidbody>().AddForce(transform.rotation * Vector3.right * m_Force);

                        if (!currDir.Equals("right"))
                        {
                            currDir = "right";
                            isRotating = true;
                            // The rotation is relative, so each 180 degree turn toggles the
                            // facing. isRotating stays set until the coroutine finishes.
                            StartCoroutine(Rotation(mtransform, new Vector3(0.0f, 180.0f, 0.0f), rotationSpeed));
                        }
                    }
                    else
                    {
                        GetComponent<Rigidbody>().AddForce(transform.rotation * Vector3.right * -m_Force);

                        if (!currDir.Equals("left"))
                        {
                            currDir = "left";
                            isRotating = true;
                            StartCoroutine(Rotation(mtransform, new Vector3(0.0f, 180.0f, 0.0f), rotationSpeed));
                        }
                    }

                }
                else
                {
                    if (isUpperHemishpere)
                    {
                        GetComponent<Rigidbody>().AddForce(transform.rotation * Vector3.right * -m_Force);

                        if (!currDir.Equals("left"))
                        {
                            currDir = "left";
                            isRotating = true;
                            StartCoroutine(Rotation(mtransform, new Vector3(0.0f, 180.0f, 0.0f), rotationSpeed));
                        }
                    }
                    else
                    {
                        GetComponent<Rigidbody>().AddForce(transform.rotation * Vector3.right * m_Force);

                        if (!currDir.Equals("right"))
                        {
                            currDir = "right";
                            isRotating = true;
                            StartCoroutine(Rotation(mtransform, new Vector3(0.0f, 180.0f, 0.0f), rotationSpeed));
                        }
                    }
                }

                // Stopping by name only works because _playAttackAnim is started by name; a chase
                // frame cancels any pending attack but leaves isAttacking unchanged.
                StopCoroutine("_playAttackAnim");
                mainChar.GetComponent<Animation>().Play(walkAnimation.name);
            }

        }
    }

    public void playAttackAnim()
    {
        // Attacks need a detected enemy, a living and active body, and no running skill.
        if (!hasDetectedEnemy) return;
        if (isDead) return;
        if (!isActive) return;
        if (isSkilling) return;

        if (!isAttacking)
        {
            isAttacking = true;
        }

        if (hasSkill && !isSkilling)
        {
            // Slots are checked in order and the first one that procs wins; a failed roll moves on
            // to the next slot.
            for (int i = 0; i < skill_list.Length; i++)
            {
                if (skill_proc_chance[i] != -1 && !isSkillInCooldown[i])
                {
                    Dictionary<float, int> attackdict = new Dictionary<float, int>();
                    attackdict[1f] = skill_proc_chance[i];
                    // Example: a proc chance of 30 gives weights 30 and 70. A chance of 100 gives
                    // 100 and 1, so a non-proc can still come out.
                    attackdict[2f] = 100 - skill_proc_chance[i] <= 0 ? 1 : 100 - skill_proc_chance[i];
                    thebag = urand.ShuffleBag(attackdict);

                    if (thebag.Next() == 1)
                    {
                        isSkillInCooldown[i] = true;
                        isSkilling = true;

                        // The cooldown is counted from the proc, not from the end of the skill
                        // animation.
                        StartCoroutine(_skillCooldownHandler(i, skill_list[i].skillCD));

                        GameObject skillFXPrefabInstance = Instantiate(skillFXPrefab, mainChar.transform.position, mainChar.transform.rotation) as GameObject;
                        // The effect is parented to the model so it follows the enemy while the
                        // skill plays.
                        skillFXPrefabInstance.transform.parent = mainChar.transform;

                        mainChar.GetComponent<Animation>().Stop();
                        // Kept so that death can stop the skill mid-animation.
                        skillAnimRoutine = StartCoroutine(_playSkillAnim(i, skill_damage[i]));
                        return;
                    }
                    else
                    {
                        if (SevenDebug.DEBUG) { Debug.Log("Just normal attack."); }
                    }
                }
            }
        }

        mainChar.GetComponent<Animation>().Stop();
        // Started by name so FixedUpdate and cancelAttackAnimation can stop it with StopCoroutine
        // by name.
        StartCoroutine("_playAttackAnim");
    }

    IEnumerator _skillCooldownHandler(int skill_idx, float cooldownDuration)
    {
        yield return new WaitForSeconds(cooldownDuration);

        isSkillInCooldown[skill_idx] = false;
    }

    IEnumerator _playAttackAnim()
    {
        mainChar.GetComponent<Animation>().CrossFade(attackAnimation.name, 0.2f);
        // Example: with attackSeq1Len 1.4 and a 2.0 s clip, damage lands at 1.4 s and the loop
        // check runs at 2.0 s.
        yield return new WaitForSeconds(attackSeq1Len);

        if (isMelee)
        {
            applyDamageToTargets();
        }
        else
        {
            fireProjectile();
        }

        yield return new WaitForSeconds(attackAnimation.length - attackSeq1Len);

        checkIfAttackShouldLoop();
    }

    IEnumerator _playSkillAnim(int skill_idx, int damage)
    {
        mainChar.GetComponent<Animation>().CrossFade(skillAnimationStates[skill_idx].name, 0.2f);
        // Same timing as the basic attack, using this slot's damage interval and its own clip
        // length.
        yield return new WaitForSeconds(skillDamageInterval[skill_idx]);

        if (skillTypeMelee[skill_idx])
        {
            applyDamageToTargets(damage);
        }
        else
        {
            fireProjectile(damage, skill_idx);
        }

        yield return new WaitForSeconds(skillAnimationStates[skill_idx].length - skillDamageInterval[skill_idx]);
        // Cleared only after the whole clip has played, which unblocks playAttackAnim for the loop
        // call below.
        isSkilling = false;

        checkIfAttackShouldLoop();
    }

    void fireProjectile()
    {
        if (targets.Count > 0 && rangedTarget != null && rangedParticlePrefab != null)
        {

            // The projectile receives this enemy's attractor so it follows the same planet's
            // gravity, and it carries base damage, hit and crit ratings.
            GameObject parChild = Instantiate(rangedParticlePrefab, rangedTarget.transform.position, rangedTarget.transform.rotation) as GameObject;
            FauxGravityBody parGravity = parChild.GetComponent<FauxGravityBody>();
            parGravity.m_Attractor = m_Attractor;
            ParticleBaseController parCon = parChild.GetComponent<ParticleBaseController>();
            parCon.damage = base_damage;
            parCon.hit_rating = baseHit;
            parCon.crit_rating = (int)baseCrit;
        }
    }

    void fireProjectile(int damage, int skill_idx)
    {
        // Skill projectiles need a non-empty skillParticlePrefab array; the slot index then
        // selects the prefab.
        if (skillParticlePrefab == null || skillParticlePrefab.Length == 0)
        {
            return;
        }

        if (targets.Count > 0 && rangedTarget != null && rangedParticlePrefab != null)
        {
            GameObject parChild = Instantiate(skillParticlePrefab[skill_idx], rangedTarget.transform.position, rangedTarget.transform.rotation) as GameObject;

            FauxGravityBody parGravity = parChild.GetComponent<FauxGravityBody>();
            parGravity.m_Attractor = m_Attractor;
            ParticleBaseController parCon = parChild.GetComponent<ParticleBaseController>();
            // The skill's damage replaces base_damage; hit and crit ratings are the same as for
            // basic shots.
            parCon.damage = damage;
            parCon.hit_rating = baseHit;
            parCon.crit_rating = (int)baseCrit;
        }
    }

    void applyDamageToTargets()
    {
        if (targets.Count > 0)
        {
            for (int i = 0; i < targets.Count; i++)
            {
                // One broadcast per target, each carrying the pair of hit rating and damage.
                Messenger.Broadcast(SevenConstants.eventPlayerTakeDmg, new EnemyDamageVO(targets[i], new int[] { baseHit, base_damage }));
            }
        }
    }

    void applyDamageToTargets(int damage)
    {
        if (targets.Count > 0)
        {
            for (int i = 0; i < targets.Count; i++)
            {
                Messenger.Broadcast(SevenConstants.eventPlayerTakeDmg, new EnemyDamageVO(targets[i], new int[] { baseHit, damage }));
            }
        }
    }

    void checkIfAttackShouldLoop()
    {
        // Re-enters playAttackAnim, whose guards end the loop once the enemy is dead, inactive or
        // no longer detecting.
        if (bolLoopAttackAnim)
        {
            playAttackAnim();
        }
    }

    public void cancelAttackAnimation()
    {
        // Only the basic attack is stopped; a running skill animation continues.
        StopCoroutine("_playAttackAnim");
        isAttacking = false;
    }

    public void instantDetect(bool detect)
    {
        // Detection is only ever set once here; undetection happens through the delayed coroutine,
        // which a new detection cancels.
        StopCoroutine("_undetectTarget");
        if (hasDetectedEnemy) return;
        hasDetectedEnemy = detect;
    }

    public void undetectTarget(float seconds, GameObject forRemovalGO)
    {
        // The target is dropped at once, while detection lapses only after the delay; calling
        // again restarts the delay.
        removeInArray(forRemovalGO);
        StopCoroutine("_undetectTarget");
        StartCoroutine("_undetectTarget", seconds);
    }

    IEnumerator _undetectTarget(float seconds)
    {
        // Example: 2 seconds gives a rate of 0.5, so progress reaches 1 after about 2 s of frame
        // time.
        float rate = 1.0f / seconds;

        float t = 0.0f;
        while (t < 1.0f)
        {
            t += Time.deltaTime * rate;
            yield return null;
        }

        hasDetectedEnemy = false;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "game_ground" && !isGrounded)
        {
            isGrounded = true;
        }
    }

    public void insideHeroHitBox()
    {
        if (!isHit)
        {
            // OnTriggerStay calls this on every physics step, so setting the flag again is
            // harmless.
            isHit = true;
        }
        else
        {
            return;
        }
    }

    public void outsideHeroHitBox()
    {
        // Clears the melee gate once the hero leaves the box.
        if (isHit)
        {
            isHit = false;
        }
        else
        {
            return;
        }
    }

    public void ApplyDamage(PlayerDamageVO damageVO)
    {
        // Payload layout: index 0 holds int[] {hit rating, damage, crit rating}, index 1 the
        // attack type string and index 2 the group-attack flag.
        ArrayList damageData = damageVO.damageData;
        bool isGroupAttack = (bool)damageData[2];

        // Group attacks reach every listening enemy; single attacks only the enemy whose
        // GameObject is the named target.
        if (isGroupAttack == false && !damageVO.target.Equals(gameObject)) return;

        {
            int[] dmg_data = (int[])damageData[0];
            string attackType = (string)damageData[1];

            // Melee hits need the hero inside the hit box, while particle attacks apply from any
            // distance.
            if (isHit || attackType.Equals("atktypeparticle"))
            {
                if (hitpoints > 0)
                {
                    int monsterDodge = baseDodge;
                    int playerHitRating = dmg_data[0];
                    // Example: dodge 1 against hit rating 5 gives 20, a 20 percent dodge weight
                    // against 80 for a hit.
                    int dodgeChance = (int)(((float)monsterDodge / (float)playerHitRating) * 100);
                    // Capped at 99 so a hit always keeps some weight.
                    dodgeChance = dodgeChance >= 100 ? 99 : dodgeChance;

                    Dictionary<float, int> attackdict = new Dictionary<float, int>();
                    attackdict[1f] = dodgeChance;
                    attackdict[2f] = 100 - dodgeChance <= 0 ? 1 : 100 - dodgeChance;
                    thebag = urand.ShuffleBag(attackdict);
                    float nextAtk = thebag.Next();

                    if (nextAtk == 2) // if not dodge and hit
                    {
                        // Example: 20 damage less 5 percent is 19. Ceil rounds 9.5 from 10 damage
                        // back up to 10.
                        float damageToTake = Mathf.CeilToInt(dmg_data[1] - (baseDef * dmg_data[1]));

                        int critRating = dmg_data[2];
                        attackdict = new Dictionary<float, int>(); // init to clear dictionary
                        attackdict[1f] = critRating;
                        // The crit rating from the payload is the crit weight out of 100.
                        attackdict[2f] = 100 - critRating <= 0 ? 1 : 100 - critRating;
                        thebag = urand.ShuffleBag(attackdict);
                        nextAtk = thebag.Next();

                        if (nextAtk == 1) // if critical hit
                        {
                            // Example: 19 becomes 28.5, shown as the text "28.5" in red with a
                            // camera shake.
                            damageToTake = damageToTake * 1.5f;
                            hudtext.Add(damageToTake.ToString(), Color.red, 0f);
                            PlayerManager.use.mCamera.doShake(0.12f);
                        }
                        else
                        {
                            hudtext.Add(damageToTake, Color.white, 0f);
                        }

                        OnApplyDamageToHitPoints(damageToTake);
                    }
                    else
                    {
                        hudtext.Add("miss", Color.green, 0.1f);
                    }
                }
            }
        }
    }

    void OnApplyDamageToHitPoints(float damageToTake)
    {
        // Death checks run only here, after every applied hit.
        hitpoints = hitpoints - damageToTake;

        if (hitpoints <= 0)
        {
            // The attack and skill coroutines are stopped first so no damage lands after death.
            cancelAttackAnimation();
            if (skillAnimRoutine != null) StopCoroutine(skillAnimRoutine);
            // Setting isDead halts the think cycle and any further attacks.
            isDead = true;
            Messenger.Broadcast(SevenConstants.eventQuestMonsterDeath, npc_quest_list);
            Messenger.Broadcast(SevenConstants.eventPlayerGetExp, expToGive);
            mainChar.GetComponent<Animation>().CrossFade(deathAnimation.name, 0.1f);
            isActive = false;
            // With collisions off, the body no longer touches triggers or hit boxes during the
            // death animation.
            GetComponent<Rigidbody>().detectCollisions = false;

            // _showDrops waits out the death clip and then starts _destroyMe.
            StartCoroutine("_showDrops");
        }
    }

    void getQuestRelatedToMonster()
    {
        QuestContainer qcontainer = new QuestContainer();
        npc_quest_list = new List<int>();

        // Scans every quest and keeps the ids whose monster_id equals this enemy's.
        for (int i = 0; i < qcontainer.quest_list.Count; i++)
        {
            QuestVO quest = qcontainer.quest_list[i];

            if (quest.monster_id == monster_id)
            {
                npc_quest_list.Add(quest.id);
            }
        }
    }

    IEnumerator _showDrops()
    {
        // Drops appear only after the death clip has finished.
        yield return new WaitForSeconds(deathAnimation.length);
        bool hasDropped = false;

        List<ItemDropVO> itemsToDrop = new List<ItemDropVO>()
        {
            new ItemDropVO(60,2,-1,1,"potion"),
            new ItemDropVO(25,1,1003,1001,"boots"),
            new ItemDropVO(15,1,1001,1,"helmet"),
            new ItemDropVO(15,1,1002,501,"chest"),
            new ItemDropVO(15,1,1005,1502,"sword"),
            new ItemDropVO(15,1,1005,1501,"sword"),
        };

        int[,] randVals = new int[3, 3];

        for (int i = 0; i < randVals.GetLength(0); i++)
        {
            if (randVals[i, 0].Equals(1) && !hasDropped)
            {
                hasDropped = true;
                break;
            }
        }

        if (hasDropped)
        {
            string _spritename = string.Empty;

            for (int i = 0; i < randVals.GetLength(0); i++)
            {
                ItemDropVO dropData = itemsToDrop[i];

                if (randVals[i, 0].Equals(1))
                {
                    if (dropData.spriteName == "sword1")
                    {
                        _spritename = "sword";
                    }
                    else
                    {
                        _spritename = dropData.spriteName;
                    }

                    // The parent carries the physics body and DroppedItemManager under
                    // deathPrefabTarget, while the child is a HUD sprite that follows it on
                    // screen.
                    GameObject itemdropparent = NGUITools.AddChild(deathPrefabTarget, itemDropParentPrefab);
                    GameObject itemdropchild = NGUITools.AddChild(HudRootCon.go, itemDropPrefab);
                    itemdropparent.layer = itemDropParentPrefab.layer;

                    DroppedItemManager dim = itemdropparent.GetComponent<DroppedItemManager>();
                    dim.itemType = randVals[i, 3];

                    FauxGravityBody fgb = itemdropparent.GetComponent<FauxGravityBody>();
                    fgb.m_Attractor = GameManager.instance.m_Attractor[mGravityID];

                    UIFollowTarget uft = itemdropchild.GetComponentInChildren<UIFollowTarget>();
                    UISprite uis = itemdropchild.GetComponentInChildren<UISprite>();

                    Color _itemColor;

                    // Column 1 of randVals picks the tint: 2 is blue, 3 yellow, 4 cyan, 5 magenta,
                    // and anything else white.
                    switch (randVals[i, 1])
                    {
                        case 2:
                            _itemColor = Color.blue;
                            break;

                        case 3:
                            _itemColor = Color.yellow;
                            break;

                        case 4:
                            _itemColor = Color.cyan;
                            break;

                        case 5:
                            _itemColor = Color.magenta;
                            break;

                        default:
                            _itemColor = Color.white;
                            break;
                    }

                    uis.color = _itemColor;

                    uft.target = itemdropparent.transform;
                    uis.spriteName = _spritename;
                    itemdropparent.transform.position = gameObject.transform.position;
                    itemdropparent.transform.rotation = gameObject.transform.rotation;

                    itemdropparent.SetActive(true);
                }
            }
        }
        // Runs whether or not anything dropped, so every dead enemy is removed.
        StartCoroutine("_destroyMe");
    }

    IEnumerator _destroyMe()
    {
        // A zero-second wait still yields before the death effect spawns.
        yield return new WaitForSeconds(0.00f);
        GameObject child = NGUITools.AddChild(deathPrefabTarget, deathPrefab);
        child.SetActive(true);
        child.transform.position = transform.position;
        child.transform.rotation = transform.rotation;
        // The death effect was placed at this enemy's pose before the enemy is destroyed.
        Destroy(gameObject);
    }

    IEnumerator Rotation(Transform thisTransform, Vector3 degrees, float time)
    {
        Quaternion startRotation = thisTransform.rotation;
        // End rotation is relative to the current pose, so two 180 degree turns return to the
        // start.
        Quaternion endRotation = thisTransform.rotation * Quaternion.Euler(degrees);
        float rate = 1.0f / time;
        float t = 0.0f;

        while (t < 1.0f)
        {
            t += Time.deltaTime * rate;
            // Slerp clamps t to 1, so an overshoot on the last frame still lands exactly on the
            // end rotation.
            thisTransform.rotation = Quaternion.Slerp(startRotation, endRotation, t);
            yield return null;
        }

        // Clearing this lets FixedUpdate resume chasing.
        isRotating = false;
    }

    public bool isInTargetsArray(GameObject target, List<GameObject> list)
    {
        // An empty list returns false; matches use Equals, found by linear search.
        if (list.Count > 0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (target.Equals(list[i]))
                {
                    return true;
                }
            }
        }
        return false;
    }

    void removeInArray(GameObject toRemove)
    {
        // Removes only the first matching entry, so a duplicated target keeps its other copies.
        if (targets.Count > 0 && isInTargetsArray(toRemove, targets))
        {
            for (int i = 0; i < targets.Count; i++)
            {
                if (targets[i].Equals(toRemove))
                {
                    targets.Remove(toRemove);
                    break;
                }
            }
        }
    }
}
