using UnityEngine;

/// <summary>
/// On each warp zone exit: moves it with the run. CorrectExit marks the exit that leads on.
/// </summary>
public class WormHoleMovement : MonoBehaviour
{
	public bool CorrectExit;

	private Stats stats;

	void Start ()
	{
		stats = GameObject.Find ("GameStats").GetComponent<Stats> ();
	}

	void Update ()
	{
		if (!stats.IsPaused)
			transform.Translate (-stats.CurrentSpeed / 10 * Time.deltaTime, 0, 0, Space.World);
	}
}
