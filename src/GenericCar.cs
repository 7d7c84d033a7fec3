/*
 * Abstract base for the game's cars. It raises gameplay and HUD events, feeds input to Move on
 * every physics step and picks a target for the car's weapon. Start clears static flags and runs
 * InitializeCar, which sets up physics and then waits a frame at a time for the game status,
 * canvas, cameras and tween manager. It then subscribes to the target-loss events. FixedUpdate
 * passes input from the level's controller to the virtual Move, or input from a
 * PlayerInputController added to this car when autoAccelerate is set. FindTarget keeps
 * objectForHit and objectFound in step for subclasses that aim.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public abstract class GenericCar : MonoBehaviour, ICar
{
	#region  EventSystem

	/// <summary>
	/// Instance events are raised only through the Trigger methods below. Each one skips the call
	/// when no handler is attached, so raising with no listeners does nothing.
	/// </summary>
	public event CarIsDead onCarIsDead;
	public event FinishReached onFinishReached;
	public event Checkpoint onCheckpointReached;
	/// <summary>
	/// Static events are shared by every car instance, so a handler keeps getting updates from
	/// whichever car raises them until it unsubscribes.
	/// </summary>
	public static event BulletChanged onBulletChanged;
	public static event BoostChanged onBoostChanged;
	public static event BoostChangedReloaded onBoostChangedReloaded;
	public static event FuelChanged onFuelChanged;
	public static event BonusFuelChanged onBonusFuelChanged;
	public static event BonusDoubleCoinChanged onBonusDoubleCoinChanged;
	public static event CarSpeedChanged onCarSpeedChanged;
	public static event CarProgressChanged onCarProgressChanged;
	public static event CooldownChangedShoot onCooldownChangedShoot;
	public static event CooldownChangedReload onCooldownChangedReload;
	public static event FireWasPressed onFireWasPressed;
	public static event NitroWasPressed onNitroWasPressed;
	public static event NextTutorial onNextTutorial;
	public static event ReleaseCamera onReleaseCamera;
	public static event BloodOnScreen onBloodOnScreen;

	#endregion
	internal UserInput inputReader;

	protected Rigidbody carRigidbody;
	protected Transform centerOfMass;
	protected GameObject bodyCollider;
	
	protected WheelCarProperties engine; 

	private Vector3 lifeTextPos, coinsTextPos, timeTextPos, XPTextPos;
	protected GameStatus gameStatus;
	/// <summary>
	/// Set when FindTarget accepts a candidate and cleared by ObjectForHitOutOftarget. While it is
	/// true and no objectForHit is held, FindTarget skips its search for one call.
	/// </summary>
	internal bool objectFound;
	internal Transform objectForHit;
	/// <summary>
	/// tutorialTrigger is reset in Start. autoAccelerate is not reset there, and it chooses the
	/// input source in FixedUpdate.
	/// </summary>
	public static bool tutorialTrigger, autoAccelerate;

	private PlayerInputController playerInputController;
	private float slowDownCarValue;
	internal float boostTime;
	internal float boostTimeMax;
	internal float boostTimeReloadMax;
	internal int numberOfBullet;
	internal float coolDownMax;
	internal float reloadTimeMax;
	protected float EngineRPM;
	private RectTransform rectTransform;
	internal Camera guiCamera;
	internal Camera mainCameraGeneric;
	internal Transform keyObject;
	internal ITweenAnimation tween;
	private bool bossFound, bossRhinoFound;
	public static float hugeObstacleSpeedimpact;
	public static Transform tempObjForHit;
	int DistanceLock = 50;
	/// <summary>
	/// Threshold on the dot product of the car's forward axis and the unit direction to a target.
	/// At 0.5 it admits targets within 60 degrees of straight ahead, and DistanceLock caps their
	/// range at 50 units.
	/// </summary>
	float TargetLockDirection = 0.5f;

	/// <summary>
	/// Once LevelController.carDead is set, inputReader is no longer updated and keeps the last
	/// input it had.
	/// </summary>
	public virtual void Move (UserInput input)
	{
		if (!LevelController.carDead) {
			inputReader = input;
		}
	}

	#region Event triggers

	public void TriggerReleaseCameraEvent()
	{
		if(onReleaseCamera != null){
			onReleaseCamera();
		}
	}

	public void TriggerNextTutoriaEvent(PopupNames popup)
	{
		if(onNextTutorial != null){
			onNextTutorial(popup);
		}
	}

	public void TriggerCarIsDeadEvent()
	{
		if (onCarIsDead != null) {
			onCarIsDead ();
		}
	}

	public void TriggerFinishReachedEvent()
	{
		if (onFinishReached != null) {
			onFinishReached();
		}
	}

	public void TriggerCheckpointReachedEvent()
	{
		if (onCheckpointReached != null) {
			onCheckpointReached();
		}
	}

	public static void TriggerBulletChangedEvent(float currentBullet)
	{
		if(onBulletChanged != null){
			onBulletChanged(currentBullet);
		}
	}

	public static void TriggerBoostChangedEvent(float currentBoost)
	{
		if(onBoostChanged != null){
			onBoostChanged(currentBoost);
		}
	}

	public static void TriggerBoostChangedReloadedEvent()
	{
		if(onBoostChangedReloaded != null){
			onBoostChangedReloaded();
		}
	}

	public static void TriggerFuelChangedEvent(float currentFuel)
	{
		if(onFuelChanged != null){
			onFuelChanged(currentFuel);
		}
	}

	public static void TriggerBonusFuelChangedEvent(float currentFuel)
	{
		if(onBonusFuelChanged != null){
			onBonusFuelChanged(currentFuel);
		}
	}

	public static void TriggerBonusDoubleCoinChangedEvent(float currentTime)
	{
		if(onBonusDoubleCoinChanged != null){
			onBonusDoubleCoinChanged(currentTime);
		}
	}


	public static void TriggerCarSpeedChangedEvent(float currentSpeed)
	{
		if(onCarSpeedChanged != null){
			onCarSpeedChanged(currentSpeed);
		}
	}

	public static void TriggerCarProgressChangedEvent(float currentDistance)
	{
		if(onCarProgressChanged != null){
			onCarProgressChanged(currentDistance);
		}
	}

	public static void TriggerCooldownChangedShootEvent(float currentCooldown)
	{
		if(onCooldownChangedShoot != null){
			onCooldownChangedShoot(currentCooldown);
		}
	}

	public static void TriggerCooldownChangedReloadEvent(float cooldown)
	{
		if(onCooldownChangedReload != null){
			onCooldownChangedReload(cooldown);
		}
	}

	public static void TriggerFireWasPressedEvent()
	{
		if(onFireWasPressed != null){
			onFireWasPressed();
		}
	}

	public static void TriggerNitroWasPressedEvent()
	{
		if(onNitroWasPressed != null){
			onNitroWasPressed();
		}
	}

	public static void TriggerBloodOnScreenEvent()
	{
		if(onBloodOnScreen != null){
			onBloodOnScreen();
		}
	}

#endregion
	
	/// <summary>
	/// Statics keep their values from a previous car, so they are reset here. Setup then goes on
	/// over several frames inside the coroutine.
	/// </summary>
	private void Start ()
	{
		hugeObstacleSpeedimpact = 0.0f;
		tutorialTrigger = false;
		StartCoroutine (InitializeCar ());
	}
	
	/// <summary>
	/// Runs on every physics step, even while InitializeCar is still waiting, so subclasses must
	/// guard their Move against fields that are not set yet.
	/// </summary>
	private void FixedUpdate ()
	{
		if(autoAccelerate == false){
			Move(LevelController.Instance.GetPlayerInputController().GetInput ());
		}else{
			Move (playerInputController.GetInput());
		}
	}

	/// <summary>
	/// Rigidbody and center of mass are set before the first yield, so they are ready by the first
	/// FixedUpdate. Each later lookup repeats once per frame, logging an error, while its result is
	/// null.
	/// </summary>
	public virtual IEnumerator InitializeCar ()
	{
		playerInputController = gameObject.AddComponent<PlayerInputController> ();
		carRigidbody = transform.GetComponent<Rigidbody> ();
		centerOfMass = transform.FindChild ("CenterOfMass");
		carRigidbody.centerOfMass = centerOfMass.localPosition;

		gameStatus = GameManager.Instance.GetGameStatus ();
		while (gameStatus == null) {
			Debug.LogError ("gameStatus Not Found");
			gameStatus = GameManager.Instance.GetGameStatus ();
			yield return null;
		}

		rectTransform = GameObject.Find ("Canvas").GetComponent<RectTransform> ();
		while (rectTransform == null) {
			rectTransform = GameObject.Find ("Canvas").GetComponent<RectTransform> ();
			Debug.LogError ("rectTransform Not Found");
			yield return null;
		}

		guiCamera = GameObject.Find ("GUICamera").GetComponent<Camera>();
		while(guiCamera == null){
			guiCamera = GameObject.Find("GUICamera").GetComponent<Camera>();
			Debug.LogError("guiCamera Not Found");
			yield return null;
		}
		
		mainCameraGeneric = GameObject.Find ("Main Camera").GetComponent<Camera>();
		while(mainCameraGeneric == null){
			mainCameraGeneric = GameObject.Find("Main Camera").GetComponent<Camera>();
			Debug.LogError("mainCameraGeneric Not Found");
			yield return null;
		}

		tween = GameManager.Instance.GetTweenAnimationManager ();
		while (tween == null){
			tween = GameManager.Instance.GetTweenAnimationManager ();
			Debug.LogError ("Tween Not Found");
			yield return null;
		}
		// Any zombie death or object destruction clears the current target, even when that object
		// was not objectForHit, so FindTarget searches again.
		ZombieGeneric.onZombieDeath += ObjectForHitOutOftarget;
		TriggerEvent.onObjectDestroy += ObjectForHitOutOftarget;
	}
	
	/// <summary>
	/// The events are static and would otherwise keep calling into a destroyed car.
	/// </summary>
	private void OnDestroy ()
	{
		ZombieGeneric.onZombieDeath -= ObjectForHitOutOftarget;
		TriggerEvent.onObjectDestroy -= ObjectForHitOutOftarget;
	}

	private void ObjectForHitOutOftarget ()
	{
		objectFound = false;
		objectForHit = null;
	}

	public virtual void SetDamagePoint ()
	{
		carRigidbody = transform.GetComponent<Rigidbody> ();
		centerOfMass = transform.FindChild ("CenterOfMass");

	}

	/// <summary>
	/// A held target is dropped when it leaves the forward cone. If nothing is held, tagged objects
	/// are scanned in priority order: rhino bosses, then bosses, then zombies. The nearest object
	/// inside the cone and range wins. A lower tier is scanned only when no higher tier qualified.
	/// For example, a zombie 30 units away at 45 degrees (dot about 0.71) qualifies, but it is
	/// ignored if any boss qualifies, even a farther one.
	/// </summary>
	public virtual void FindTarget ()
	{
		// Unity's truth test treats a destroyed target as absent.
		if (objectForHit) {
			Vector3 direction = (objectForHit.position - transform.position).normalized;
			float angle = Vector3.Dot (direction, transform.forward);
			if (angle < TargetLockDirection) {
				// objectFound stays true here, so the search below is skipped this call. The next
				// call takes the else branch, clears the flags and searches.
				objectForHit = null;
				tempObjForHit = null;
			}
		} else {
			objectFound = false;
			bossFound = false;
			bossRhinoFound = false;
		}
		if (!objectFound && !objectForHit) {
			// Starting above any real distance means the first qualifying object always becomes
			// the target. The value is shared by all three loops.
			float tempDistance = int.MaxValue;
			GameObject[] bossRhino = GameObject.FindGameObjectsWithTag ("ZombiRhinoBoss");
			GameObject[] boss = GameObject.FindGameObjectsWithTag ("ZombiBoss");
			GameObject[] zombies = GameObject.FindGameObjectsWithTag ("Zombi");

			for (int i = 0; i < bossRhino.Length; i++) {
				if (bossRhino [i]) {
					Vector3 direction = (bossRhino [i].transform.position - transform.position).normalized;
					float angle = Vector3.Dot (direction, transform.forward);
					var distance = Vector3.Distance (bossRhino [i].transform.position, transform.position);

					if (angle >= TargetLockDirection && DistanceLock > distance) {

						if (tempDistance > distance) {
							tempDistance = distance;
							objectForHit = bossRhino [i].transform;
							tempObjForHit = objectForHit;
						}
						objectFound = true;
						bossRhinoFound = true;
					}
				}
			}
			if (!bossRhinoFound) {
				for (int i = 0; i < boss.Length; i++) {
					if (boss [i]) {
						Vector3 direction = (boss [i].transform.position - transform.position).normalized;
						float angle = Vector3.Dot (direction, transform.forward);
						var distance = Vector3.Distance (boss [i].transform.position, transform.position);

						if (angle >= TargetLockDirection && DistanceLock > distance) {

							if (tempDistance > distance) {
								tempDistance = distance;
								objectForHit = boss [i].transform;
								tempObjForHit = objectForHit;
							}
							objectFound = true;
							bossFound = true;
						}
					}
				}
			}
			if (!bossFound && !bossRhinoFound) {
				for (int i = 0; i < zombies.Length; i++) {
					if (zombies [i]) {
						Vector3 direction = (zombies [i].transform.position - transform.position).normalized;
						float angle = Vector3.Dot (direction, transform.forward);
						var distance = Vector3.Distance (zombies [i].transform.position, transform.position);

						if (angle >= TargetLockDirection && DistanceLock > distance) {

							if (tempDistance > distance) {
								tempDistance = distance;
								objectForHit = zombies [i].transform;							
								tempObjForHit = objectForHit;
							}
							objectFound = true;
						}
					}
				}
			}
		}
	}
	private void RemoveColectable ()
	{
		// Destroys keyObject's GameObject after 0.3 seconds; keyObject must be set first.
		Destroy (keyObject.gameObject, 0.3f);
	}
}
