/*
 * Shows the current astronaut count from the GameStats Stats as "x N" on this object's TextMesh,
 * refreshed every frame.
 */
using UnityEngine;

public class AstronautCounterUI : MonoBehaviour
{
	private Stats stats;

	private TextMesh text;

	void Start ()
	{
		stats = GameObject.Find ("GameStats").GetComponent<Stats> ();

		text = GetComponent<TextMesh> ();
	}

	void Update ()
	{
		text.text = "x " + stats.CurrentAstronauts.ToString ();
	}
}
