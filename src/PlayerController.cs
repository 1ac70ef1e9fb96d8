using UnityEngine;

public delegate void CoinCollect();
public delegate void PlayerDeath();
public delegate void LifeChanged(float currentLife);
public delegate void DistanceChanged(float currentDistance);
public delegate void Jump();

/// <summary>
/// Runs the player along +x through its Rigidbody, with jump, double jump and the special power
/// that holds it in the air; collects coins and ends the run on an obstacle.
/// </summary>
public class PlayerController : MonoBehaviour
{
	public static event PlayerDeath onPlayerDeath;
	public static event DistanceChanged onDistanceChanged;
	public static event CoinCollect onCoinCollect;
	public static event UseSpecialPower onUseSpecialPower;
	public static event SpecialButtonActive onSpecialButtonActive;

	public static float distancePlayerRun;
	public static int score;
	public static int coinsMultiplicator;
	public static float totalTimeForSpecialPower;

	public event Jump OnJump;
	public event Jump OnDJump;
	/// <summary>
	/// Set by a tutorial: the next touch on the screen counts as a jump.
	/// </summary>
	public bool tutorialInput;

	public float runSpeed = 10f;
	public float jumpSpeed = 8f;
	public float gravity = 25f;
	public float specialTime = 2f;
	// Each bought upgrade level adds this to the jump speed, or in seconds to the special power.
	public float upgradeStep = 0.5f;
	public float distancePerMultiplicator = 50f;

	private PlayerInputController inputController;
	private Rigidbody body;
	private SaveController saveController;
	private float startX;
	private float groundY;
	private float verticalSpeed;
	private float specialPowerLeft;
	private int jumps;
	private bool dead;

	void Awake()
	{
		inputController = GetComponent<PlayerInputController>();
		body = GetComponent<Rigidbody>();
		saveController = GameController.current.GetSaveController();
		startX = transform.position.x;
		groundY = transform.position.y;

		// Statics outlive the scene, so each run resets them here.
		distancePlayerRun = 0;
		score = 0;
		coinsMultiplicator = 1;
		// Example: 2 seconds plus 3 upgrades at 0.5 gives 3.5 seconds.
		totalTimeForSpecialPower = specialTime + saveController.specialPowerUpgrade * upgradeStep;
		specialPowerLeft = totalTimeForSpecialPower;
	}

	void FixedUpdate()
	{
		if (dead)
			return;
		PlayerInput input = inputController.GetInput();
		// The tutorial flag is used up by the first touch and gives one jump.
		if (tutorialInput && Input.touchCount > 0)
		{
			tutorialInput = false;
			input.jump = true;
		}

		// At most two jumps, a jump and a double jump, until landing resets the count.
		if (input.jump && jumps < 2)
		{
			jumps++;
			if (jumps == 1)
			{
				verticalSpeed = jumpSpeed + saveController.jumpPowerUpgrade * upgradeStep;
				if (OnJump != null)
					OnJump();
			}
			else
			{
				verticalSpeed = jumpSpeed + saveController.doubleJumpPowerUpgrade * upgradeStep;
				if (OnDJump != null)
					OnDJump();
			}
		}

		// Velocity is set directly below, so gravity is applied by hand here.
		verticalSpeed -= gravity * Time.fixedDeltaTime;
		if (input.special && specialPowerLeft > 0)
		{
			specialPowerLeft -= Time.fixedDeltaTime;
			// Stops falling but keeps any upward speed.
			verticalSpeed = Mathf.Max(verticalSpeed, 0);
			if (onUseSpecialPower != null)
				onUseSpecialPower(specialPowerLeft);
			// Fires only on the step that uses up the last of the power; the branch is skipped
			// after that.
			if (specialPowerLeft <= 0 && onSpecialButtonActive != null)
				onSpecialButtonActive(false);
		}

		// Back on the ground the jumps are given back.
		if (transform.position.y <= groundY && verticalSpeed < 0)
		{
			// Snaps back to ground height so the player never rests below it.
			transform.position = new Vector3(transform.position.x, groundY, transform.position.z);
			verticalSpeed = 0;
			jumps = 0;
		}
		body.velocity = new Vector3(runSpeed, verticalSpeed, 0);

		distancePlayerRun = transform.position.x - startX;
		// Example: 120 units at 50 per step gives 1 + 2 = 3 coins per pickup.
		coinsMultiplicator = 1 + (int)(distancePlayerRun / distancePerMultiplicator);
		if (onDistanceChanged != null)
			onDistanceChanged(distancePlayerRun);
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Coin")
		{
			LevelController.coinsPerLevel += coinsMultiplicator;
			Destroy(other.gameObject);
			if (onCoinCollect != null)
				onCoinCollect();
		}
		else if (other.tag == "Obstacle" && !dead)
		{
			dead = true;
			body.velocity = Vector3.zero;
			// Example: 123.6 units and 40 coins gives 124 + 40 = 164.
			score = (int)Mathf.Round(distancePlayerRun) + (int)Mathf.Floor(LevelController.coinsPerLevel);
			if (onPlayerDeath != null)
				onPlayerDeath();
		}
	}
}
