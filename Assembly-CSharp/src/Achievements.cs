/*
 * Shows a scrollable list of achievements built from the Stats on the GameStats object, and
 * returns to the main menu on Escape or a click on an object named Back. Start loads and sorts the
 * list once. Update handles one-finger drag scrolling with decaying inertia on scrollPosition.
 * OnGUI draws each row into a scroll view at that position and raycasts mouse clicks to set
 * BackClicked, which the next Update acts on.
 */
using UnityEngine;
using System.Collections.Generic;

public class Achievements : MonoBehaviour
{		
	#region Public properties

	// General
	public float HeaderHeight = 20;
	public Vector2 ListPadding = Vector2.zero;
	public string Title = "Achievements";
	
	// Margins
	public float MarginLeft = 0;
	public float MarginTop = 0;
	public float MarginRight = 0;
	public float MarginBottom = 0;
	
	//Colours
	public Color AchievedColor;
	public Color UnachivedColor;

	// Window
	public Vector2 scrollPosition = new Vector2();
	
	// Styles
	public GUIStyle achievementTitleStyle;
	public GUIStyle achievementStyle;
	
	public GUIStyle statBackground;
	public GUIStyle statItem;
	public GUIStyle statItemValue;
	
	public GUIStyle headingBackground;
	
	public Color BackgroundColor;
	
	// Stats  
	public Vector2 rowSize;
	#endregion
	

	
	#region Private fields
	private const float inertiaDuration = 0.5f; // time until scroll speeds reaches 0
	private float scrollVelocity = 0;
	/// <summary>
	/// Time.time when the last touch ended; inertia decays from this moment.
	/// </summary>
	private float timeTouchPhaseEnded;

	private bool BackClicked;

	private List<Achievement> achievements = new List<Achievement>();
	Stats stats;
	
	Rect windowRect;
	Ray ray;
	RaycastHit hit;
	
	#endregion
	
	private void Start()
	{
		// Without a GameStats object the list stays empty, so the scroll view draws no rows.
		if(GameObject.Find("GameStats") == null)
			return;
		
		stats = GameObject.Find("GameStats").GetComponent<Stats>();
		// load the achievements
		achievements = AchievementManager.GetAchievements(stats);
		
	    // The order comes from Achievement's own comparison.
	    achievements.Sort();
	}
	
    private void Update()
    {
		// Go back if the back button is pressed
		if( BackClicked || Input.GetKeyDown(KeyCode.Escape ))
		{
			// Cleared before loading so the request fires once.
			BackClicked = false;
			 Application.LoadLevel("MainMenu");
		}
		
        if (Input.touchCount == 1)
        {
            var touch = Input.touches[0];
            switch (touch.phase)
            {
                case TouchPhase.Began: scrollVelocity = 0; break;
                case TouchPhase.Moved: scrollPosition.y += touch.deltaPosition.y; break;
                case TouchPhase.Ended:
                {
                    if(Mathf.Abs(touch.deltaPosition.y) >= 10 )
                        scrollVelocity = (int)(touch.deltaPosition.y / touch.deltaTime);
                    timeTouchPhaseEnded = Time.time;
                } break;
            }
        }
        else if(scrollVelocity != 0)
        {
            // Progress runs from 0 to 1 over inertiaDuration. With 1000 units per second, 0.25 s
            // after release gives progress 0.5, so the frame scrolls at 500 times deltaTime.
            float inertiaProgress = (Time.time - timeTouchPhaseEnded) / inertiaDuration;
            float frameVelocity = Mathf.Lerp(scrollVelocity, 0, inertiaProgress);
            scrollPosition.y += frameVelocity * Time.deltaTime;
            // Once the decay has finished, zeroing the velocity stops this branch from running
            // again.
            if (inertiaProgress >= 1) scrollVelocity = 0;
        }
    }
	
	private void OnGUI()
	{
		// set windows dimensions
		windowRect = new Rect(MarginLeft, MarginTop,
			               Screen.width - MarginRight - MarginLeft,
			               Screen.height - MarginBottom - MarginTop);
		
		
		// create a view area
		Rect viewRect = new Rect(0 - ListPadding.x, 0 - ListPadding.y,
		                         rowSize.x + ListPadding.x * 2, achievements.Count * rowSize.y + ListPadding.y * 2);
		
		// create a group for he entire menu
		Vector2 menuSize = new Vector2(windowRect.width, windowRect.height);
		
		// create an area to hold the background
		Rect background = new Rect(MarginLeft, MarginTop, menuSize.x - MarginLeft, menuSize.y);
		GUI.Box(background, string.Empty, headingBackground);
		
		// start the scroll definition
		scrollPosition = GUI.BeginScrollView(new Rect(0f, MarginTop, windowRect.width, windowRect.height),
		                                     scrollPosition, viewRect, false, false);
		
		// show our achievements
		float topPos = 0;
		foreach( Achievement achievement in achievements )
		{
			// The two styles are shared across rows, so the colour must be set again before each
			// row is drawn.
			if(achievement.Achieved)
			{
				achievementTitleStyle.normal.textColor = AchievedColor;
				achievementStyle.normal.textColor = AchievedColor;				
			}
			else
			{
				achievementTitleStyle.normal.textColor = UnachivedColor;
				achievementStyle.normal.textColor = UnachivedColor;
			}
			
			// show the header part
			// get the achievement name
			GUI.Box(new Rect(0, topPos, windowRect.width, rowSize.y), achievement.AchievementName, achievementTitleStyle);
			
			
			// show the description
			// get the achievement description
			GUI.Box(new Rect(0, topPos, windowRect.width, rowSize.y), achievement.AchievementDescription, achievementStyle);
			// Each row moves down a fixed 65 units in the scroll content.
			topPos += 65;
			
			
		}
		
		
		// end scroll area
		GUI.EndScrollView();
		
		
		
		// check for exit
		if(Input.GetMouseButton(0))
		{
			// get mouse position
			ray=Camera.main.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(ray,out hit))
			{
				// Any other hit sets this back to false. A hit on Back only takes effect in the
				// next Update, which then loads the menu.
				BackClicked = hit.transform.name == "Back";
			}
		}

	}
}
