using UnityEngine;

public class ExitScript : MonoBehaviour {
	
	#region Private Variables
    private float sleepTimer = 2.0f;
	#endregion

    void Start()
    {
		// Get the texture and place it at the centre of the screen
        GUITexture gui = GetComponent<GUITexture>();
		gui.pixelInset = new Rect(Screen.width/2, Screen.height/2, 0, 0);
		
		// Input is ignored until two seconds after Start.
		sleepTimer = 2.0f;
    }
	void Update()
	{
		if(sleepTimer > 0)
		{
			sleepTimer -= Time.deltaTime;
		}
        
		if(sleepTimer <= 0)
		{
			// GetMouseButton stays true while held, so a press still held past the delay also
			// counts.
			if (Input.GetKeyDown(KeyCode.Escape) || Input.GetMouseButton(0))
			  {
			     Application.LoadLevel("MainMenu");
			  }
		}
    }
}
