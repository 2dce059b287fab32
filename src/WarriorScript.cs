/*
 * Drives the player hero. Keyboard, on-screen button and flick input become move, jump, dash, dive
 * and skill requests, and each physics step applies them to the Rigidbody after the current
 * attractor pulls the body. Input handlers only set request flags through write-only properties
 * such as HorizontalForce, JumpAction, DashAction and DiveAttackAction. controlLogic consumes each
 * flag once and starts a timed coroutine that later clears the matching busy flag. The looping
 * three-hit attack, the shockwave skills and dive landings deal damage by broadcasting a Messenger
 * message per entry in targets, while ApplyDamage listens for enemy hits and rolls dodge and luck
 * before applying defense. Stats come from level tables at Start and on revive; Messenger
 * listeners are added in initPlayer and removed in OnDisable.
 */
using UnityEngine;
using System.Collections;
using URandom;
using System.Collections.Generic;

public class WarriorScript : FauxGravityBody 
{
	
	string PATH_FOR_SAVE;
	
	float rotationSpeed = 0.03f;
	float airRotationSpeed = 0.03f;
	
	protected float t = 0.033f;
	protected float timeScale = 1.0f;
	public int totalhitpoints = 100;
	public int hitpoints = 100;
	public string animIdle = "Idle03";
	public string animJump = "Jump";
	public string animDash = "Dash01";
	public string animBasicAttack = "3-slash01B";
	public string animDiveAttack = "Smash01_Rolling";
	public string animSkill1 = "4-slash01";
	public string animRun = "Run02";
	
	// current target area
	public int mTargetAreaID = -1;
	/// <summary>
	/// Backing field for targetAreaID. _doWarp copies it into mTargetAreaID, which then indexes
	/// both GameManager.instance.warpTarget and m_Attractor, so it must be valid for both arrays
	/// before a warp starts.
	/// </summary>
	private int _targetAreaID = -1;
	public int targetAreaID
	{
		get { return _targetAreaID; }
		set { _targetAreaID = value; }
	}
	
	[Header("Attack FX")]
	public GameObject forceFX1;
	
	public bool isGrounded = true;
	
	[Header("Misc")]
	private HUDText hudtext;
	public GameObject hudTextPrefab;
	public GameObject levelUpPrefab;
	public GameObject levelUpTarget;
	public GameObject shockwavePrefab;
	public GameObject shockwaveTarget;
	public GameObject shockwavePrefabTarget;
	public Transform htTarget;
	
	// attracker path
	public int _mAttractor_id{
		// Write-only: assigning an id at once swaps m_Attractor to
		// GameManager.instance.m_Attractor[id]; no value is kept to read back.
		set{
			OnSetAttractor(value);
		}
	}
	
	/// <summary>
	/// Enemies currently in reach. Every basic-attack hit and dive landing broadcasts one damage
	/// message per non-null entry, and removeInArray takes entries out.
	/// </summary>
	public List<GameObject> targets = new List<GameObject>();
	private bool isDead;
	/// <summary>
	/// Facing as "left" or "right". controlLogic compares it with the move direction to decide when
	/// to start a 180-degree turn, and dashes and dives read it to pick the sign of their push.
	/// </summary>
	private string currDir = "right";
	
	// movement start
	private bool isRotating;
	
	public float m_MaxSpeed = 4.5f;
	public float m_Force = 8.0f;
	public float m_JumpSpeed = 5.0f;
	float m_DashForce = 60.0f;
	float m_DiveForce = 7.0f;
	float m_DiveDashForce = 200f;
	
	public int userSaveSlot;
	
	// movement end
	
	// others
	public AnimationController animationController;
	public WeaponTrail leftSwipe;
	public WeaponManager weaponManager;
	public GameObject mWeaponContainer;
	
	// attracter properties
	public int HorizontalForce{
		// -1, 0 or 1 written here goes into both moveDir and oldMoveDir through OnSetPos. Callers
		// compare against oldMoveDir first, so the setter runs only when the direction changes.
		set{
			OnSetPos(value);
		}
	}
	
	public bool JumpAction{
		set{
			OnSetDoJump(value);
		}
	}
	
	public bool DashAction {
		set{
			OnSetDoDash(value);
		}
	}
	
	public bool DiveAttackAction {
		set{
			OnSetOnDiveAttack(value);
		}
	}
	
	/// <summary>
	/// Getter with a side effect: it maps the sign of the Horizontal axis to -1, 0 or 1 and, when
	/// that differs from oldMoveDir, pushes it into HorizontalForce before returning it. An axis of
	/// 0.3 returns 1 and -0.01 returns -1.
	/// </summary>
	public int HorizontalForce2 {
		get{
			float axis = Input.GetAxis("Horizontal");
			int dir = 0;
			if(axis != 0)
			{
				if(axis > 0)
					dir = 1;
				else
					dir = -1;
			}
			else
			{
				dir = 0;
			}
			
			if(oldMoveDir != dir)
			{
				HorizontalForce = dir;
			}
			return dir;
		}
	}
	
	public float VerticalForce {
		get{
			return Input.GetAxis("Vertical") * m_Force;
		}
	}
	
	// ui
	public UI2DSprite uis;
	private UIBtnAction btnAction1;
	private UIBtnAction btnAction2;
	private UI2DSprite uiSK1_ico;
	private UI2DSprite uiSK2_ico;
	// ui
	
	// player base stats
	
	private int PlayerNormalDamage;
	private int PlayerDefense;
	public int exp;
	
	// warp
	public bool isInPortal;
	
	// player base stats
	
	// cooldown
	private bool isSkill1CD;
	private bool isSkill2CD;
	private bool hasSkilled;
	private bool isSkilling;
	private bool isJumping;
	private bool isDashing;
	private bool isDashImmune = false;
	public bool isDiveAttacking = false;
	private bool isMoving;
	public bool isAttacking = false;
	// cooldown
	
	// check
	private bool hasCreatedShockwave;
	// check
	
	private bool m_Jumping;
	private bool m_Dashing;
	private bool m_DiveAttack;
	
	public GameObject mainChar;
	public GameObject mainCharBody;
	public GameObject mainCharHair;
	public int[] mHeroSkills;
	
	public GameObject smokeEmitter;
	public GameObject groundExplodePrefab;
	
	Skill actionSkill1;
	Skill actionSkill2;
	Skill passiveSkill1;
	Skill passiveSkill2;
	Skill passiveSkill3;
	
	bool isLeftControlDown;
	bool isRightControlDown;
	
	bool isLeftKeyControlDown;
	bool isRightKeyControlDown;
	
	// move aiming direction
	int moveDir;
	int oldMoveDir;
	Rigidbody mRigidBody;
	Animation mAnimation;
	
	public string mHeroName = string.Empty;
	
	/// <summary>
	/// Mirrors what was last written to the smoke emitter, either both 0 or both smokeEmissionSize,
	/// so checkIfSmokeShouldEmit writes to the emitter only when that state flips.
	/// </summary>
	float[] smokeEmissionData = new float[2];
	int smokeEmissionSize = 15;
	
	Color defaultMatColor = new Color(0.333f,0.333f,0.333f);
	
	ShuffleBagCollection<float> thebag;
	UnityRandom urand = new UnityRandom();
	
	private Equipment equippedWeapon;
	
	public AudioClip diveAttackSFX;
	public AudioClip dashSFX;
	public AudioClip spinSFX;
	private AudioSource audioSource;
	
	/// <summary>
	/// Largest gap in seconds between two presses of the same direction key that doubleTapHandler
	/// still treats as a dash.
	/// </summary>
	private float tapSpeed = 0.5f;
	private float leftLastTapTime;
	private float rightLastTapTime;
	
	/// <summary>
	/// Waits inside _playAttackAnim. The first hit lands after 0.2 s, the second after a further
	/// 0.1 + 0.2 s, and the third after 0.4 s more.
	/// </summary>
	private float attackSeq1Len = 0.2f;
	private float attackSeq2LenA = 0.1f;
	private float attackSeq2Len = 0.2f;
	private float attackSeq3Len = 0.4f; 
	
	private int graphicSettingValue;
	public Light playerLight;
	
	private bool isHit;
	
	// tutorial script refererces
	private PlayerMovementTutorialControl playerMovementTutorialControl;
	// end tutorial script refererces
	
	void OnEnable()
	{
		// Paired with the removal in OnDisable, so the swipe trail follows the mounted weapon only
		// while this component is enabled.
		if(weaponManager){
			weaponManager.onWeaponMounted += onWeaponMounted;
		}
	}
	
	void OnDisable ()
	{
		if(weaponManager){
			weaponManager.onWeaponMounted -= onWeaponMounted;
		}
		
		// remove all event listeners
		Messenger.RemoveListener<int>(SevenConstants.eventPlayerGetExp, GetExp);
		// These are added in initPlayer, which runs from Start. Removing them here stops a
		// disabled hero from taking exp, damage, quest and revive messages.
		Messenger.RemoveListener<EnemyDamageVO>(SevenConstants.eventPlayerTakeDmg, ApplyDamage);
		Messenger.RemoveListener<List<int>>(SevenConstants.eventQuestMonsterDeath, HandleMonsterDeathWithQuest);
		Messenger.RemoveListener(SevenConstants.eventPlayerRevive, OnPlayerRevive);
		// end of remove all event listeners
	}
	
	void OnDestroy ()
	{
		// The camera's flick gesture may outlive the hero.
		if (PlayerManager.use && PlayerManager.use.mCamera && PlayerManager.use.mCamera.GetComponent<TouchScript.Gestures.FlickGesture>() != null)
		{
			PlayerManager.use.mCamera.GetComponent<TouchScript.Gestures.FlickGesture>().StateChanged -= flickToJumpHandler;
		}
	}
	
	void onWeaponMounted(WeaponAttributes weaponAttributes){
		if(leftSwipe)
		{
			leftSwipe.height = weaponAttributes.trailHeight;
			leftSwipe.startColor = weaponAttributes.startColor;
			leftSwipe.endColor = weaponAttributes.endColor;
		}
	} 
	
	// Use this for initialization
	void Start () {
		// Order matters: initPlayer needs mAnimation. m_Attractor starts at area 0 until a warp or
		// an _mAttractor_id assignment changes it.
		mRigidBody = GetComponent<Rigidbody>();
		userSaveSlot = CommonUtils.DoLoadSelectedSlot();
		mAnimation = mainChar.GetComponent<Animation>();
		audioSource = GetComponent<AudioSource>();
		PATH_FOR_SAVE = Application.persistentDataPath;
		PlayerManager.use.mPlayer = gameObject;
		initPlayer();
		// attracter
		m_Attractor = GameManager.instance.m_Attractor[0];
		
		shockwavePrefab = PlayerManager.use.shockwavePrefab;
		shockwaveTarget = PlayerManager.use.shockwaveTarget;
		
		ApplyGraphicSettings();
	}
	
	void ApplyGraphicSettings()
	{
		// Reads the saved quality toggle, defaulting to 1. Any other saved value gives playerLight
		// soft, low-resolution shadows.
		graphicSettingValue = PlayerPrefs.GetInt(SevenConstants.SETTING_GRAPHIC_QUALITY_TOGGLE, 1);
		
		if(graphicSettingValue != 1)
		{
			if(playerLight)
			{
				playerLight.shadows = LightShadows.Soft;
				playerLight.shadowResolution = LightShadowResolution.Low;
			}
		}
	}
	
	public void initPlayer()
	{
		// Wires the hero into shared scene objects: camera target, message listeners, skill
		// buttons, HUD text and stats. The two skill buttons may be absent, but mHeroSkills needs
		// at least two entries, and an id of -1 leaves that slot empty.
		uis = PlayerManager.use.uis;
		
		// add camera target move player
		PlayerManager.use.mCamera._target = transform;
		
		initEventHandler();
		leftSwipe.drawTrails = true;
		animationController.AddTrail(leftSwipe);
		leftSwipe.FadeOut(0.1f);
		
		if(GameObject.Find("UIButtonAction1"))
			btnAction1 = GameObject.Find("UIButtonAction1").GetComponentInChildren<UIBtnAction>();
		if(GameObject.Find("UIButtonAction2"))
			btnAction2 = GameObject.Find("UIButtonAction2").GetComponentInChildren<UIBtnAction>();
		
		if(btnAction1) uiSK1_ico = btnAction1.cooldownSprite;
		if(btnAction2) uiSK2_ico = btnAction2.cooldownSprite;
		actionSkill1 = getSkillById(mHeroSkills[0]);
		actionSkill2 = getSkillById(mHeroSkills[1]);
		
		delayedAnimation(0, mAnimation[animIdle]);
		
		// The bag draws the outcomes 1 to 4 with weights 5, 45, 25 and 25. ApplyDamage replaces
		// thebag with bags of its own on each hit.
		Dictionary <float,int> dict = new Dictionary<float, int>();
        dict[1] = 5;
        dict[2] = 45;
        dict[3] = 25;
        dict[4] = 25;
        // build the bag
        thebag = urand.ShuffleBag(dict);
		
		// show hud
		GameObject ht;
		// Floating combat text is created under the shared HUD root and follows htTarget. hudtext
		// must exist before any heal, reward or damage text is shown.
		ht = NGUITools.AddChild(HudRootCon.go, hudTextPrefab);
		UIFollowTarget uif = ht.GetComponentInChildren<UIFollowTarget>();
		uif.target = htTarget;
		hudtext = ht.GetComponentInChildren<HUDText>();
		
		mHeroName = "Hero";
		AssignPlayerStats();
		
		if(GameManager.instance.isTutorialLevel)
		{
			playerMovementTutorialControl = GetComponent<PlayerMovementTutorialControl>();	
		}
	}
	
	private void AssignPlayerStats()
	{
		// The tables are indexed by level minus one, so level 1 reads entry 0 and each level must
		// be at least 1 and within its table. Hitpoints are reset to full here, which
		// OnPlayerRevive depends on.
		PlayerNormalDamage = SevenConstants.DamageByLevelTable[PlayerManager.use.playerData.weaponLevel-1];
		PlayerDefense = SevenConstants.DefenseByLevelTable[PlayerManager.use.playerData.armorLevel-1];
		totalhitpoints = hitpoints = SevenConstants.HealthByLevelTable[PlayerManager.use.playerData.healthLevel-1];
	}
	
	void delayedAnimation(float time, AnimationState anim)
	{
		StartCoroutine(_IEDelayedAnimation(time, anim));
	}
	
	IEnumerator _IEDelayedAnimation(float time, AnimationState anim)
	{
		yield return new WaitForSeconds (time);
		animationController.PlayAnimation(anim);
	}
	
	private void initEventHandler ()
	{
		// =================== key to eventname
		Messenger.AddListener<int>(SevenConstants.eventPlayerGetExp, GetExp);
		Messenger.AddListener<EnemyDamageVO>(SevenConstants.eventPlayerTakeDmg, ApplyDamage);
		Messenger.AddListener<List<int>>(SevenConstants.eventQuestMonsterDeath, HandleMonsterDeathWithQuest);
		Messenger.AddListener(SevenConstants.eventPlayerRevive, OnPlayerRevive);
		
		// gesture touch methods		
		if (PlayerManager.use.mCamera.GetComponent<TouchScript.Gestures.FlickGesture>() != null) 
		{
			// A recognised flick on the camera is routed to OnPlayerJumpPress. The matching
			// removal is in OnDestroy, not OnDisable.
			PlayerManager.use.mCamera.GetComponent<TouchScript.Gestures.FlickGesture>().StateChanged += flickToJumpHandler;
		}
		
		if(TouchScript.TouchManager.Instance != null)
		{
		}
	}
	
	private void touchBeganHandler(object sender, TouchScript.Events.TouchEventArgs e)
	{
		for (int i = 0; i < e.TouchPoints.Count; i++) { 
			// Splits the screen at half its width. On a 1280-wide screen the limit is 640, so a
			// touch at x 500 presses left and one at 700 presses right. Each touch point in the
			// event is handled on its own.
			if(e.TouchPoints[i].Position.x < Screen.width *0.5)
			{
				OnPlayerControlDirL(true);
			}
			else{
				OnPlayerControlDirR(true);
			}
		}
	}
	
	private void touchEndHandler(object sender, TouchScript.Events.TouchEventArgs e)
	{
		for (int i = 0; i < e.TouchPoints.Count; i++) { 
			if(e.TouchPoints[i].Position.x < Screen.width *0.5)
			{
				OnPlayerControlDirL(false);
			}
			else{
				OnPlayerControlDirR(false);
			}
		}
	}
	
	private void touchMoveHandler(object sender, TouchScript.Events.TouchEventArgs e)
	{
		for (int i = 0; i < e.TouchPoints.Count; i++) { 
			if(SevenDebug.DEBUG) Debug.Log("Touch id: "+e.TouchPoints[i].Id+" has moved.");
		}
	}
	
	private void flickToJumpHandler(object sender, TouchScript.Events.GestureStateChangeEventArgs e)
	{
		if(SevenDebug.DEBUG) Debug.Log("Gesture state: "+e.State);
    	// Only the Recognized state triggers a jump. Other state changes are logged in debug
    	// builds and otherwise ignored.
    	if (e.State == TouchScript.Gestures.Gesture.GestureState.Recognized) {
        	OnPlayerJumpPress();
			if(SevenDebug.DEBUG) Debug.Log("Detected flick:");
		}
	}
		
	private void OnPlayerRevive()
	{
		GameManager.instance.OnPlayerRevived();
		// isDead must be cleared because controlLogic, playAttackAnim and ApplyDamage all return
		// early while it is set. AssignPlayerStats also refills hitpoints, matching the full bar
		// set below.
		isDead = false;
		AssignPlayerStats();
		uis.fillAmount = 1;
	}
	
	private void HandleMonsterDeathWithQuest(List<int> questListToProcess)
	{
		// Each open quest whose id is in the list gains one, however often the id repeats in the
		// list. For example, req_qty 3 with collected_qty 2 becomes 3 and completes. Progress is
		// saved once, and only if some quest changed.
		QuestProgressManager qpm = GetComponent<QuestProgressManager>();
		bool isChanged = false;
		foreach(QuestProgressVO qp in qpm.qpc.questProgress)
		{
			if(questListToProcess.Contains(qp.quest_id) && !qp.is_completed)
			{
				qp.collected_qty++;
				if(qp.collected_qty >= qp.req_qty)
				{
					qp.is_completed = true;
				}
				isChanged = true;
			}
		}
		if(isChanged)
		{
			qpm.SaveQuestProgress();
		}
	}
	
	public void ApplyConsumableOrbHeal(int healValue)
	{
		
		// Clamps the heal so hitpoints never exceed totalhitpoints. At 90/100, a heal of 25 gives
		// nextHealthVal 115 and overBoundValue 15, so only 10 is added and "+ 10" is shown. At
		// full health it shows "+ 0".
		int nextHealthVal = hitpoints + healValue;
		int overBoundValue = 0;
		if(nextHealthVal > totalhitpoints)
		{
			overBoundValue = nextHealthVal - totalhitpoints;
		}
		
		if(overBoundValue > 0)
		{
			healValue -= overBoundValue;
		}
		
		hitpoints = hitpoints + healValue;
		
		uis.fillAmount = (float)hitpoints / (float)totalhitpoints;
		
		hudtext.Add("+ "+ healValue.ToString(), Color.green, 0.1f);
	}
	
	Skill getSkillById(int skillID)
	{
		// -1 marks an empty slot. Otherwise a new SkillManager is built on each call and its
		// skill_list searched in order. An unknown id also returns null, and a null skill blocks
		// its slot in OnPlayerActionSkill1 and OnPlayerActionSkill2.
		if(skillID == -1) return null;
		
		SkillManager sm = new SkillManager();
		List<Skill> skill_list = sm.skill_list;
		
		for(int x=0; x<skill_list.Count; x++)
		{
			Skill skill = skill_list[x];
			if(skill.skill_id == skillID) return skill;
		}
		
		return null;
	}
	
	//0 = action_key_1
	//1 = action_key_2
	void doSkillAction(int action_type)
	{
		// 0 picks the first action slot and any other value the second. Skill ids 1 and 2 both
		// cast the shockwave; any other id does nothing here.
		Skill toDoSkill;
		if(action_type == 0) toDoSkill = actionSkill1;
		else toDoSkill = actionSkill2;
		
		switch(toDoSkill.skill_id)
		{
			case 1:
				playShockWaveSkill(action_type);
				break;
			case 2:
				playShockWaveSkill(action_type);
				break;
		}
	}
	
	// 10 - actionSkill1
	// 20 - actionSkill2
	void playShockWaveSkill(int action_type)
	{
		// Interrupts any basic attack before the skill animation plays. Slot 0 deals 10 damage and
		// slot 1 deals 20. Each slot empties its own cooldown icon, starts its own refill, holds
		// isSkilling for the skill animation's length and schedules the shockwave after its cast
		// time.
		cancelAttackAnimation();
		animationController.PlayAnimation(mAnimation[animSkill1]);
		
		float toWaitTime = 0;
		int shockWaveDamage = 0;
		
		// StopCoroutine with a string only stops coroutines started by name, which is why
		// _onSkillAnimationComplete is started with a string below. A repeated cast restarts the
		// skill-end timer instead of running two.
		StopCoroutine("_onSkillAnimationComplete");
		
		if(action_type == 0)
		{
			shockWaveDamage = 10;
			toWaitTime = actionSkill1.skillCastTime;
			uiSK1_ico.fillAmount = 0;
			StartCoroutine("_skill1CD");
			isSkilling = true;
			StartCoroutine("_onSkillAnimationComplete", mAnimation[animSkill1].length);
		}
		else
		{
			shockWaveDamage = 20;
			toWaitTime = actionSkill2.skillCastTime;
			uiSK2_ico.fillAmount = 0;
			StartCoroutine("_skill2CD");
			isSkilling = true;
			StartCoroutine("_onSkillAnimationComplete", mAnimation[animSkill1].length);
		}
		
		StartCoroutine(_playSkillShockWave(toWaitTime, shockWaveDamage));
	}
	
	private void createLevelUpEffect()
	{
		GameObject levelUpPlate = NGUITools.AddChild(levelUpTarget, levelUpPrefab);
		StartCoroutine(deleteLevelUpPrefab(levelUpPlate));
	}
	
	private IEnumerator deleteLevelUpPrefab(GameObject toDestroy)
	{
		yield return new WaitForSeconds(4f);
		// The level-up plate is deactivated after 4 seconds, not destroyed.
		toDestroy.SetActive(false);
	}
	
	// need update function to make move action right
	void Update()
	{
		// Frame time for animations, clamped to 0 to 0.066 s, so a long frame never advances
		// animations by more than 66 ms.
		t = Mathf.Clamp(Time.deltaTime * timeScale, 0.0f, 0.066f);
		animationController.SetDeltaTime(t);
		
		
		// Releases movement when no touch or key holds a direction. The oldMoveDir check makes
		// this fire once per release instead of every frame.
		if(!isLeftControlDown && !isRightControlDown && !isLeftKeyControlDown && !isRightKeyControlDown
			&& oldMoveDir != 0)
		{
			HorizontalForce = 0;
		}
		
		// Double-tap runs before the held-key checks, so a second tap can queue a dash in the same
		// frame that movement resumes.
		doubleTapHandler();
		
		// keyboard controls
		if(Input.GetKey (KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
		{
			// A held key is ignored while the matching on-screen control is down. Key release only
			// clears the flag, because a release call does nothing in PlayerHorizontalMovementL.
			// Movement is zeroed by the check at the top of the next frame.
			if(!isLeftControlDown)
			{
				isLeftKeyControlDown = true;
				PlayerHorizontalMovementL(true);
			}
		}
		else
		{
			isLeftKeyControlDown = false;
			PlayerHorizontalMovementL(false);
		}
		
		if(Input.GetKey (KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
		{
			if(!isRightControlDown)
			{
				isRightKeyControlDown = true;
				PlayerHorizontalMovementR(true);
			}
		}
		else
		{
			isRightKeyControlDown = false;
			PlayerHorizontalMovementL(false);
		}
		
		// GetKeyDown fires only on the press frame, so holding W or S jumps or dives once.
		if(Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
		{
			OnPlayerJumpPress();
		}
		
		if(Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
		{
			OnPlayerDiveAttack();
		}
		// end of keyboard controls
	}
	
	private void doubleTapHandler()
	{
		if(Input.GetKeyDown (KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
		{
			// Each direction keeps its own last-tap time. A presses at 10.0 s and 10.3 s differ by
			// 0.3 s, under 0.5, and dash; a 0.6 s gap only records the new time. Left and right
			// taps never combine.
			if(Time.time - leftLastTapTime < tapSpeed)
			{
				OnPlayerDashPress();
			}
			leftLastTapTime = Time.time;
		}
		
		if(Input.GetKeyDown (KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))
		{
			if(Time.time - rightLastTapTime < tapSpeed)
			{
				OnPlayerDashPress();
			}
			rightLastTapTime = Time.time;
		}
	}
	
	private void PlayerHorizontalMovementL(bool isDown)
	{
		// Only a press acts: it notifies the tutorial, sets face direction 1 (right uses 0) and
		// sets HorizontalForce to -1 unless already moving left.
		if(isDown)
		{
			if(playerMovementTutorialControl)
			{
				playerMovementTutorialControl.HandlerPlayerActions("left");
			}
			
			PlayerManager.use.playerFaceDirection = 1;
			if(oldMoveDir != -1)
			{
				HorizontalForce = -1;
			}
		}	
	}
	
	private void PlayerHorizontalMovementR(bool isDown)
	{
		if(isDown)
		{
			if(playerMovementTutorialControl)
			{
				playerMovementTutorialControl.HandlerPlayerActions("right");
			}
			PlayerManager.use.playerFaceDirection = 0;
			if(oldMoveDir != 1)
			{
				HorizontalForce = 1;
			}
		}	
	}
	
	public void OnPlayerControlDirL(bool isDown)
	{
		// disable key presses when camera is repositioning
		if(PlayerManager.use.mCamera.isRetargeting) return;
		
		// On-screen left is refused while anything holds right or the left key is held, so touch
		// and keyboard never fight. Only an accepted call updates isLeftControlDown.
		if(isRightControlDown || isRightKeyControlDown) return;
		
		if(isLeftKeyControlDown) return;
		
		
		isLeftControlDown = isDown;
					
		PlayerHorizontalMovementL(isDown);
	}
	
	public void OnPlayerControlDirR(bool isDown)
	{
		// disable key presses when camera is repositioning
		if(PlayerManager.use.mCamera.isRetargeting) return;
		
		if(isLeftControlDown || isLeftKeyControlDown) return;
		
		if(isRightKeyControlDown) return;
		
		
		isRightControlDown = isDown;
		
		PlayerHorizontalMovementR(isDown);
	}
	
	public void OnPlayerDiveAttack()
	{
		// disable key presses when camera is repositioning
		if(PlayerManager.use.mCamera.isRetargeting) return;
		
		// A dive needs the hero airborne, no dive pending and no skill running. The spin sound
		// plays at once, while the dive itself waits for the next controlLogic.
		if(!isGrounded && !m_DiveAttack && !isSkilling)
		{
			if(playerMovementTutorialControl)
			{
				playerMovementTutorialControl.HandlerPlayerActions("dive");
			}
			bool hasJumpedLog = false;
			
			isGrounded = false;
			if(isGrounded == false)
			{
				hasJumpedLog = true;
			}
			
			if(hasJumpedLog){
				DiveAttackAction = true;
				audioSource.clip = spinSFX;
				audioSource.Play();
			}
		}
	}
	
	public void OnPlayerDashPress()
	{
		// disable key presses when camera is repositioning
		if(PlayerManager.use.mCamera.isRetargeting) return;
		
		// Dash works only from the ground with no dash pending and no skill running. controlLogic
		// applies it only after isDashing from the previous dash has cleared.
		if(isGrounded && !m_Dashing && !isSkilling)
		{
			bool hasJumpedLog = false;
			
			isGrounded = true;
			if(isGrounded == true)
			{
				hasJumpedLog = true;
			}
			
			if(hasJumpedLog){
				DashAction = true;
			}
		}
	}
	
	public void OnPlayerJumpPress()
	{
		// disable key presses when camera is repositioning
		if(PlayerManager.use.mCamera.isRetargeting) return;
		
		// A running skill blocks both jumping and warping. Inside a portal, the press starts the
		// transition and a 0.2 s _doWarp instead of a jump; restarting _doWarp by name keeps
		// repeated presses from queueing several warps.
		if(isSkilling) return;
		
		// LEVEL WARPER PURPOSE
		if(isInPortal)
		{			
			// fade to black and transition to next level
			PlayerManager.use.PlayTransition();
			
			StopCoroutine("_doWarp");
			StartCoroutine("_doWarp");

			return;
		}
		
		// Marks the hero airborne at once, so a second press before the physics step cannot queue
		// another jump.
		if(isGrounded && !m_Jumping)
		{
			bool hasJumpedLog = false;
			isGrounded = true;
			if(isGrounded == true)
			{
				hasJumpedLog = true;
				isGrounded = false;
			}
			
			if(hasJumpedLog){
				JumpAction = true;
			}
		}
	}
	
	IEnumerator _doWarp()
	{
		// Runs 0.2 s after PlayTransition. Setting _mAttractor_id switches gravity to the target
		// area, then position and rotation snap to that area's warp target.
		yield return new WaitForSeconds(0.2f);
		
		mTargetAreaID = _targetAreaID;
		_mAttractor_id = mTargetAreaID;
		
		OnSetTargetPositionImmediate(GameManager.instance.warpTarget[mTargetAreaID].position);
		OnSetTargetPositionImmediate(GameManager.instance.warpTarget[mTargetAreaID].rotation);
	}
	
	public void OnPlayerActionSkill1()
	{
		// Needs a skill in slot 1, the ground, no movement and no cooldown. hasSkilled is shared
		// by both slots and stays set until the shockwave spawns, so only one skill can be
		// pending.
		if(actionSkill1 != null && isGrounded == true && !isMoving && !isSkill1CD && !hasSkilled)
		{
			if(!isSkill1CD) isSkill1CD = true;
			if(!hasSkilled) hasSkilled = true;
			
			doSkillAction(0);
		}
	}
	
	public void OnPlayerActionSkill2()
	{
		if(actionSkill2 != null && isGrounded == true && !isMoving && !isSkill2CD && !hasSkilled)
		{
			if(!isSkill2CD) isSkill2CD = true;
			if(!hasSkilled) hasSkilled = true;
			
			doSkillAction(1);			
		}
	}
	
	void FixedUpdate()
	{
		if(m_Attractor != null)
		{
			// Attractor gravity is applied first on each physics step, then the smoke check, then
			// the queued input becomes forces.
			m_Attractor.Attract(this);
		}
		
		checkIfSmokeShouldEmit();
		
		// script-based controls
		controlLogic();
	}
	
	void controlLogic()
	{
		// main controls
		if(isDead) return;
		// Three parts per physics step: walking force while below m_MaxSpeed and not skilling,
		// then one-shot jump, dash and dive requests. Each request flag is cleared once applied,
		// and a delay coroutine blocks the next one.
		float horizontal = 0.0f;
		Transform facePos = mainChar.transform;
		if(mRigidBody.velocity.magnitude < m_MaxSpeed && !isSkilling)
		{
			if(moveDir != 0)
			{
				
				if(!isMoving)
				{
					isMoving = true;
				}
				
				if(moveDir < 0)
				{
					// left
					if(!isRotating)
					{
						// While isRotating, horizontal stays 0, so no walking force is added
						// during a turn. Rotation turns the model 180 degrees about Y from its
						// current rotation, so each change of currDir flips the facing.
						horizontal = -2.0f;
						
						if(!currDir.Equals("left") && !isRotating)
						{
							currDir = "left";
							isRotating = true;
							
							StartCoroutine(Rotation(facePos, new Vector3(0 ,180 ,0), isGrounded ? rotationSpeed : airRotationSpeed));
						}
					}
					
				}
				else
				{
					// right
					if(!isRotating)
					{
						horizontal = 2.0f;
						
						if(!currDir.Equals("right") && !isRotating)
						{
							currDir = "right";
							isRotating = true;
							
							StartCoroutine(Rotation(facePos, new Vector3(0 ,180 ,0), isGrounded ? rotationSpeed : airRotationSpeed));
						}
						
					}
				}
				
				// play run
				horizontal = ((horizontal * m_Force) / (m_MaxSpeed + 2));
				// With m_Force 8 and m_MaxSpeed 4.5, horizontal = 2 × 8 / 6.5 ≈ 2.46. The force
				// added below is then 2.46 × 8 ≈ 19.7 along the hero's local right, or its
				// negative for left.
				if(isGrounded && !isAttacking)
				{
					if(horizontal > 0)
					{
						animationController.CrossfadeAnimation(mAnimation[animRun], 0.2f);
					}
					else if(horizontal < 0)
					{
						animationController.CrossfadeAnimation(mAnimation[animRun], 0.2f);
					}
				}			
			}	
			else
			{
				// idle controller area
				isMoving = false;
				if(!isAttacking && !m_Jumping && isGrounded && !isSkilling && !isDiveAttacking)
				{
					animationController.CrossfadeAnimation(mAnimation[animIdle], 0.2f);
				}
				// With no direction held, a grounded hero that is not mid-jump or mid-dash stops
				// dead instead of sliding.
				if(isGrounded && !isJumping && !isDashing)
				{
					mRigidBody.velocity = Vector3.zero;
				}
			}
			
			// do force adding
            mRigidBody.AddForce(transform.rotation * Vector3.right * (horizontal * m_Force));
		}
		
		// add animation jump here
        if (m_Jumping && !isJumping)
		{
			// Adds m_JumpSpeed along the body's own up to its current velocity, so a jump works on
			// any side of the attractor. isJumping stays set for 0.5 s through _jumpDelay.
			isJumping = true;
			// gravity plate level only
			
			mRigidBody.velocity = mRigidBody.velocity + mRigidBody.transform.up * m_JumpSpeed;
			animationController.PlayAnimation(mAnimation[animJump]);
			m_Jumping = false;
			jumpDelay();
		}

		if (m_Dashing && !isDashing)
		{
			float horizontalDash = 0;
			
			// The dash push is ±60 × m_Force, which is 480 at the default force, toward currDir.
			// isDashing and isDashImmune are set together and cleared in stages by _dashDelay.
			isDashing = isDashImmune = true;
			
			if(currDir == "right")
				horizontalDash = m_DashForce;
			else
				horizontalDash = - m_DashForce;
				
			//play effect here instead
			audioSource.clip = dashSFX;
			audioSource.Play();

            mRigidBody.AddForce(transform.rotation * Vector3.right * (horizontalDash * m_Force));
			animationController.CrossfadeAnimation(mAnimation[animDash], 0.01f);
			m_Dashing = false;
			dashDelay();
		}
		if (m_DiveAttack && !isSkilling)
		{
			// Unlike walking and dashing, the sideways dive force of ±200 is not scaled by
			// m_Force. The body also gets 7 units of downward velocity, and the trail lengthens if
			// trails are drawn.
			isDiveAttacking = true;
			float horizontalDash = 0;
			
			
			
			if(currDir == "right")
				horizontalDash = m_DiveDashForce;
			else
				horizontalDash = - m_DiveDashForce;
			
			if(leftSwipe.drawTrails)
			{
				leftSwipe.SetTime(0.4f, 0, 1);
			}
			
			mRigidBody.velocity = mRigidBody.velocity + mRigidBody.transform.up * -m_DiveForce;
			mRigidBody.AddForce(transform.rotation * Vector3.right * horizontalDash);
			animationController.CrossfadeAnimation(mAnimation[animDiveAttack], 0.01f);
			m_DiveAttack = false;
			diveDelay();
		}
	}
	
	void jumpDelay()
	{
		StartCoroutine("_jumpDelay");
	}
	int diveCount;
	void diveDelay()
	{
		// diveCount counts dives since the last landing, which resets it. The first dive starts
		// _diveDelay. A second dive while still airborne instead sets isGrounded, clears
		// isDiveAttacking and the count, and starts no timer.
		if(diveCount == 0){
			diveCount =1;	
		}else{
			if(!isGrounded){
				isGrounded = true;
				isDiveAttacking = false;
				diveCount = 0;
				return;
			}
		}
		StartCoroutine("_diveDelay");
	}
	void dashDelay()
	{
		StartCoroutine("_dashDelay");
	}
	IEnumerator _jumpDelay()
	{
		yield return new WaitForSeconds (0.5f);
		isJumping = false;
	}
	IEnumerator _dashDelay()
	{
		// Damage immunity covers the first 0.5 s; isDashing stays set for a further 0.5 s. A new
		// dash force therefore cannot apply until 1 s after the last one.
		yield return new WaitForSeconds(0.5f);
		isDashImmune = false;
		yield return new WaitForSeconds (0.5f);
		isDashing = false;
	}
	
	IEnumerator _diveDelay()
	{
		yield return new WaitForSeconds(0.5f);
		isDiveAttacking = false;
	}
	
	IEnumerator _onSkillAnimationComplete(float time)
	{
		// The trail lengthens for the skill and fades once the animation time has passed. Clearing
		// isSkilling then re-enables walking, jumping, dashing and diving.
		leftSwipe.SetTime(1.6f, 0f, 1);
		yield return new WaitForSeconds (time);
		leftSwipe.FadeOut(0.5f);
		isSkilling = false;
	}
	
	// important to skill
	IEnumerator _playSkillShockWave(float time, int damage)
	{
		// Clearing hasSkilled after the cast time is what frees either slot for another skill.
		// Nothing spawns if the pool returns null. Otherwise the shockwave is placed at
		// shockwavePrefabTarget and attracted to the current area, or to area 0 while
		// mTargetAreaID is -1.
		yield return new WaitForSeconds (time);
		
		hasSkilled = false;
		// xm1 yl mdmg
		int[] damageData = {damage, 100, 30};
		
		int _mattractorID = (mTargetAreaID != -1) ? mTargetAreaID : 0;
		
		GameObject skillGO = GenericObjectPooling.instance.getPooledObject(shockwavePrefab);
		if(skillGO != null)
		{
			skillGO.SetActive(true);
			skillGO.transform.position = shockwavePrefabTarget.transform.position;
			skillGO.transform.rotation = shockwavePrefabTarget.transform.rotation;
			ParticleBaseController pbc = skillGO.GetComponent<ParticleBaseController>();
			pbc.parentGO = gameObject;
			pbc.damage = damageData[0];
			pbc.hit_rating = damageData[1];
			pbc.crit_rating = damageData[2];
			pbc.ParticleForce = 12;
			
			FauxGravityBody fgb = skillGO.GetComponent<FauxGravityBody>();
			fgb.m_Attractor = GameManager.instance.m_Attractor[_mattractorID];
		}
	}
	
	IEnumerator _skill1CD()
	{
		// Fills the icon from 0 to 1 over skillCD seconds: skillCD 5 gives rate 0.2, so about 5 s
		// of frame time pushes t to 1 or more. The final fill of 1 covers overshoot, and
		// isSkill1CD clears only then.
		float rate = 1.0f/actionSkill1.skillCD;
            float t = 0.0f;
            while (t < 1.0f)
            {
                t += Time.deltaTime * rate;
				uiSK1_ico.fillAmount = t;
                yield return null;
            }
		uiSK1_ico.fillAmount = 1;
		isSkill1CD = false;
	}
	
	IEnumerator _skill2CD()
	{
		float rate = 1.0f/actionSkill2.skillCD;
            float t = 0.0f;
            while (t < 1.0f)
            {
                t += Time.deltaTime * rate;
				uiSK2_ico.fillAmount = t;
                yield return null;
            }
		uiSK2_ico.fillAmount = 1;
		isSkill2CD = false;
	}
	
	
	private void checkIfSmokeShouldEmit()
	{
		if(smokeEmitter != null)
		{
			Vector3 vZeroCheck = mRigidBody.velocity;
			
			// Emission switches to smokeEmissionSize when grounded speed exceeds 1.5, and back to
			// 0 otherwise. The smokeEmissionData check means each switch touches the emitter only
			// once.
			if(vZeroCheck.magnitude > 1.5f && isGrounded)
			{
				if(smokeEmissionData[0] == 0 && smokeEmissionData[1] == 0)
				{
					smokeEmissionData[0] = smokeEmissionData[1] = smokeEmissionSize;
					
					smokeEmitter.GetComponent("EllipsoidParticleEmitter").GetComponent<ParticleEmitter>().minEmission = smokeEmissionSize;
					smokeEmitter.GetComponent("EllipsoidParticleEmitter").GetComponent<ParticleEmitter>().maxEmission = smokeEmissionSize;
				}
			}
			else
			{
				if(smokeEmissionData[0] == smokeEmissionSize && smokeEmissionData[1] == smokeEmissionSize)
				{
					smokeEmissionData[0] = smokeEmissionData[1] = 0;
					
					smokeEmitter.GetComponent("EllipsoidParticleEmitter").GetComponent<ParticleEmitter>().minEmission = 0;
					smokeEmitter.GetComponent("EllipsoidParticleEmitter").GetComponent<ParticleEmitter>().maxEmission = 0;
				}
			}
		}
	}
	
	public void playAttackAnim()
	{
		// An attack starts only while standing on the ground with no other action running. The
		// sequence calls this method again at its end, so attacks loop until cancelAttackAnimation
		// clears isAttacking or one of these guards fails.
		if(isDead) return;
		if(isMoving) return;
		if(isAttacking) return;
		if(isSkilling) return;
		if(isDiveAttacking) return;
		if(isDashing) return;
		if(!isGrounded) return;
		if(!isAttacking) isAttacking = true;
		
		StartCoroutine("_playAttackAnim");
	}
	
	IEnumerator _playAttackAnim()
	{
		// Three hits per cycle, each dealing a third of a rolled damage. The force effect is
		// switched off and on so it restarts for each hit.
		leftSwipe.SetTime(0.5f, 0, 1);
		animationController.PlayAnimation(mAnimation[animBasicAttack]);
		forceFX1.SetActive(false);
		forceFX1.SetActive(true);
		
		yield return new WaitForSeconds(attackSeq1Len);
		applyDamageToTargets(true, false);
		
		yield return new WaitForSeconds(attackSeq2LenA);
		leftSwipe.SetTime(0.2f, 0, 1);
		
		yield return new WaitForSeconds(attackSeq2Len);
		forceFX1.SetActive(false);
		forceFX1.SetActive(true);
		applyDamageToTargets(true, false);
		
		leftSwipe.SetTime(0.4f, 0, 1);
		yield return new WaitForSeconds(attackSeq3Len);
		applyDamageToTargets(true, false);
		forceFX1.SetActive(false);
		forceFX1.SetActive(true);
		// Waits out the rest of the clip, subtracting 0.2 + 0.2 + 0.4 = 0.8 s. A 1.5 s clip waits
		// 0.7 s more.
		yield return new WaitForSeconds(mAnimation[animBasicAttack].length - (attackSeq1Len+attackSeq2Len+attackSeq3Len));
		checkIfAttackShouldLoop();
	}
	
	private void applyDamageToTargets(bool subdivide, bool isGuardBreaking)
	{
		if(targets.Count > 0)
		{				
			int subDamageValue = PlayerNormalDamage;
			if(equippedWeapon != null)
			{
				int gap = (equippedWeapon.max_damage - equippedWeapon.min_damage);
				int minDmg = Mathf.CeilToInt(PlayerNormalDamage - gap);
				int maxDmg = Mathf.CeilToInt (PlayerNormalDamage);
				// Random.Range with ints excludes the upper bound. PlayerNormalDamage 30 with a
				// weapon gap of 5 rolls 25 to 29, and subdividing a roll of 27 gives ceil(9) = 9.
				// Without a weapon, 30 subdivided is always 10.
				subDamageValue = Random.Range(minDmg, maxDmg);
				if(subdivide)
					subDamageValue = Mathf.CeilToInt(subDamageValue / 3f);
			}
			else
			{
				if(subdivide)
					subDamageValue = Mathf.CeilToInt(PlayerNormalDamage / 3f);
			}
				
			ArrayList damageData = new ArrayList();
			// Receivers get, in order: the int array, the attack-type string, false, and this hero
			// as the source.
			damageData.Add(new int[]{100, subDamageValue, 30});// xm1 yl mdmg
			
			if(isGuardBreaking)
				damageData.Add("atktypeguardbreak");
			else
				damageData.Add("atktypenormal");
			
			damageData.Add(false);
			damageData.Add(gameObject);
			
			for(int x=0; x<targets.Count; x++)
			{
				if(targets[x] != null)
					Messenger.Broadcast(SevenConstants.eventEnemyTakeDmg, new PlayerDamageVO(targets[x], damageData));
			}
		}
	}
	
	public void GetItems()
	{
	}
	
	public void GetGold(int goldToGet)
	{
	}
	
	public void GetExp(int exp)
	{
		this.exp += exp;
	}
	
	public void getQuestReward(List<RewardVO> reward_list)
	{
		
		// Both exp tiers add exp, 9999 is gold, and equipment is looked up by item_id; an unknown
		// item shows nothing. One Equipment is added per reward entry, with qty used only in the
		// text. Other item types are skipped.
		for(int x=0; x< reward_list.Count; x++)
		{
			RewardVO rVO = reward_list[x];
			switch(rVO.item_type)
			{
				case ItemManager.REWARD_EXP_T2: // exp, second tier
				case ItemManager.REWARD_EXP_T1: // exp
					GetExp(rVO.qty);
					hudtext.Add("Got "+rVO.qty+" EXP.", Color.yellow, 0.1f);
					break;
				case 9999: // gold
					GetGold(rVO.qty);
					hudtext.Add("Got "+rVO.qty+" GOLD.", Color.yellow, 0.1f);
					break;
				case ItemManager.REWARD_EQUIPMENT: // item
					Equipment getItemValue = ItemManager.instance.getEquipmentByItemId(rVO.item_id);
					
					if(getItemValue != null)
					{
						hudtext.Add("Got "+rVO.qty+" "+getItemValue.name+".", Color.yellow, 0.1f);
						PlayerManager.use.mSevenPlayer.playerItems.Add(getItemValue);
					}
					break;
					
			}
		}
	}
	
	public void ApplyDamage(EnemyDamageVO damageVO)
	{
		int[] damageData = damageVO.damageData;
		// The damage broadcast reaches every listener, so messages for other targets are dropped
		// first. Dash immunity and GODMODE then show text without taking damage, and a dead hero
		// ignores hits.
		if(!gameObject.Equals(damageVO.target)) return;
		if(isDashImmune)
		{
			hudtext.Add("dodge", Color.green, 0.1f);
			return;
		}
		
		if(isDead) return;
		
		if(GameManager.instance.GODMODE)
		{
			hudtext.Add ("Immune", Color.yellow, 0.1f);
			return;
		}
		
		// do damage attacks
		if(hitpoints > 0)
		{
			int dodgeRating = 30; //url.dmgrat
			int luckyChance = 10; //url.hitrat
			
			// damageData[0] is scaled against a dodge rating of 30. A value of 15 gives
			// hitPercentage 50 and a 50/50 bag; 10 gives 33 and weights 67/33. At 30 or more the
			// weights fall back to 10 miss and 90 hit. Outcome 2 means hit.
			int hitPercentage = (int)((float)damageData[0]/(float)dodgeRating * 100);
			
			Dictionary <float,int> dict = new Dictionary<float, int>();
			dict[1] = 100 - hitPercentage <= 0 ? 10 : 100 - hitPercentage;
			dict[2] = 100 - hitPercentage <= 0 ? 90 : hitPercentage;
			thebag = urand.ShuffleBag(dict);
			float val = thebag.Next();
			
			// A hit faces a second roll weighted 10 lucky to 90 damaged, where 2 again means
			// damage.
			if(val == 2)
			{
				dict = new Dictionary<float, int>();
				dict[1] = luckyChance;
				dict[2] = 100 - luckyChance <= 0 ? 1 : 100 - luckyChance;
				thebag = urand.ShuffleBag(dict);
				val = thebag.Next();
				if(val == 2)
				{
					// Damage after defense is never below 1: 12 against defense 5 deals 7, and 3
					// against 5 deals 1. At 0 hitpoints or fewer the hero is marked dead, and
					// onGameOver runs once because later hits stop at the isDead check.
					int sub = damageData[1] - PlayerDefense <= 0 ? 1 : damageData[1] - PlayerDefense;
					hitpoints = hitpoints - sub;
					hudtext.Add(sub, Color.yellow, 0.1f);
					StopCoroutine("damageCue");
					StartCoroutine("damageCue", new Color(1,0.4f,0.4f,1));
					
					uis.fillAmount = (float)hitpoints / (float)totalhitpoints;
					
					if(hitpoints <= 0)
					{
						isDead = true;
						GameManager.instance.onGameOver();
						
						if(SevenDebug.DEBUG) Debug.Log("YOU ARE DEAD");
					}
	
				}
				else
				{
					hudtext.Add("lucky", Color.cyan, 0.1f);
				}
			}
			else
			{
				hudtext.Add("dodge", Color.green, 0.1f);
			}	
		}
	}
	
	IEnumerator damageCue(Color color)
	{
		// After 0.2 s, body and hair return to the fixed defaultMatColor, not to any earlier
		// colour. ApplyDamage stops a running cue first, so rapid hits restart the 0.2 s.
		mainCharBody.GetComponent<Renderer>().material.color = color;
		mainCharHair.GetComponent<Renderer>().material.color = color;
		yield return new WaitForSeconds(0.2f);
		mainCharBody.GetComponent<Renderer>().material.color = defaultMatColor;
		mainCharHair.GetComponent<Renderer>().material.color = defaultMatColor;
	}
	
	private void checkIfAttackShouldLoop()
	{
		// A false isAttacking means cancelAttackAnimation ran, so the loop ends. Otherwise the
		// flag is cleared so playAttackAnim's guards can start the next cycle.
		if(!isAttacking) return;
		isAttacking = false;
		
		leftSwipe.FadeOut(0.5f);
		
		playAttackAnim();
	}
	
	public void cancelAttackAnimation()
	{
		// Stopping by name works because _playAttackAnim is started with a string.
		leftSwipe.FadeOut(0.5f);
		isAttacking = false;
		StopCoroutine("_playAttackAnim");
	}
	
	void OnCollisionEnter(Collision collision)
	{
		// Landing on ground or an enemy sets grounded and resets the dive count. A dive in
		// progress ends with the landing sound, a ground explosion parented under shockwaveTarget,
		// and one undivided guard-break hit on each target.
		if (collision.gameObject.tag == "game_ground" || collision.gameObject.tag == "enemies") 
		{
			if(!isGrounded){
				isGrounded = true;
				diveCount = 0;
				if(isDiveAttacking)
				{
					if(leftSwipe.drawTrails)
					{
						leftSwipe.FadeOut(0.5f);
					}
					
					StopCoroutine("diveDelay");
					isDiveAttacking = false;
					audioSource.clip = diveAttackSFX;
					audioSource.Play();
					
					GameObject da = Instantiate(groundExplodePrefab, shockwavePrefabTarget.transform.position, shockwavePrefabTarget.transform.rotation) as GameObject;
					da.transform.parent = shockwaveTarget.transform;
					
					applyDamageToTargets(false, true);
				}
			}
			
		}
		
	}
	
	void OnCollisionExit(Collision collision)
	{		
		// Leaving the ground marks the hero airborne only during a standing jump. Walking off an
		// edge leaves isGrounded set.
		if (collision.gameObject.tag == "game_ground"  && isGrounded && isJumping && !isMoving)
		{
			isGrounded = false;
		}
	}
	
	
	void OnTriggerStay(Collider trigger)
	{
		
	}
	
	IEnumerator Rotation(Transform thisTransform, Vector3 degrees, float time)
	{
        // Slerps toward start × degrees over time seconds. With time 0.03 the rate is about 33, so
        // the turn ends within a frame or two; Slerp clamps t, so overshoot lands exactly on the
        // end rotation. isRotating clears only at the end.
        Quaternion startRotation = thisTransform.rotation;
        Quaternion endRotation = thisTransform.rotation * Quaternion.Euler(degrees);
        float rate = 1.0f/time;
        float t = 0.0f;
        while (t < 1.0f)
        {
            t += Time.deltaTime * rate;
            thisTransform.rotation = Quaternion.Slerp(startRotation, endRotation, t);
            yield return null;
        }
		isRotating = false;
    }
	
	public bool isInTargetsArray(GameObject target, List<GameObject> list)
	{
		// Searches in order using target.Equals; an empty list returns false.
		if(list.Count > 0)
		{
			for(int x=0; x<list.Count; x++)
			{
				if(target.Equals(list[x]))
					return true;
			}
		}
		
		return false;
	}
	
	public void removeInArray(GameObject toRemove)
	{
		// Removes only the first matching entry and skips null entries while scanning. A target
		// that is not in the list leaves the list unchanged.
		if(targets.Count > 0 && isInTargetsArray(toRemove, targets))
		{
			for(int x=0; x<targets.Count; x++)
			{
				if(targets[x] != null)
				{
					if(targets[x].Equals(toRemove))
					{
						targets.Remove(toRemove);
						break;
					}
				}
			}
		}
	}
	
	private void OnSetPos(int pos)
	{
		// Both fields get the same value. Callers compare against oldMoveDir to avoid resending an
		// unchanged direction, and controlLogic reads moveDir.
		oldMoveDir = pos;
		moveDir = pos;
	}
	
	private void OnSetDoJump(bool _mJump)
	{
		m_Jumping = _mJump;	
	}
	
	private void OnSetDoDash(bool _mDash)
	{
		m_Dashing = _mDash;
	}
	
	private void OnSetOnDiveAttack(bool _mDiveAttack)
	{
		m_DiveAttack = _mDiveAttack;	
	}
	
	private void OnSetTargetPositionImmediate(Vector3 pos)
	{
		transform.position = pos;	
	}
	
	private void OnSetTargetPositionImmediate(Quaternion rot)
	{
		transform.rotation = rot;		
	}
	
	private void OnSetAttractor(int attractorId)
	{
		m_Attractor = GameManager.instance.m_Attractor[attractorId];
	}
}
