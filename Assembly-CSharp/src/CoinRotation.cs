using UnityEngine;

/// <summary>
/// On each coin: moves it with the run, as far as the distance grows (speed/10 a second), and turns
/// it. LastMovedCoin is the coin that moved last; a coin that has left the screen is destroyed.
/// </summary>
public class CoinRotation : MonoBehaviour
{
	public static GameObject LastMovedCoin;
	public float TurnSpeed = 3f;

	private Stats stats;

	void Start ()
	{
		stats = GameObject.Find ("GameStats").GetComponent<Stats> ();
	}

	void Update ()
	{
		if (stats.IsPaused)
			return;

		transform.Translate (-stats.CurrentSpeed / 10 * Time.deltaTime, 0, 0, Space.World);
		transform.RotateAroundLocal (Vector3.up, TurnSpeed * Time.deltaTime);
		LastMovedCoin = gameObject;

		// Coins come in at x 255 and leave as far out on the other side.
		if (transform.position.x < -255f)
			Destroy (gameObject);
	}
}
