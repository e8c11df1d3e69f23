/*
 * Runs a level's end states and menus. Awake hides the menus, charges a life and starts
 * CheckEnemies every 3 seconds. Update stops time and shows the game-over menu whenever the health
 * bar is at 0 or below. CheckEnemies declares the win once EnemyPool has met its quota, no active
 * "BadGuy" object remains and every VehicleSet entry is destroyed. Pause, Restart, Exit and Next
 * are the menu actions, and the last three each set timeScale back to 1 before loading.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour 
{
	
	public GameObject PauseMenu;
	public GameObject SuccessMenu;
	public GameObject GameControls;
	public GameObject GameOverMenu;
	public GameObject LoadingScreen;
    public EnemyPool mypool;
    
    public GameObject[] VehicleSet;
	
	
	public string worldName;
	
	public GameObject nextButton;
	
	private bool paused;
	
	CheckScript lb;

	private int EnemyCount;
	private Slider healthbar;

    private bool aliveVehicles;

	void Awake()
    {
		lb=GameObject.FindGameObjectWithTag("LeaderBoard").GetComponent<CheckScript>();
		healthbar=GameObject.FindGameObjectWithTag("HealthBar").GetComponent<Slider>();

		PlayerPrefs.SetInt ("dst",1);
		LoadingScreen.SetActive (false);
		PauseMenu.SetActive (false);
		SuccessMenu.SetActive (false);
		GameOverMenu.SetActive (false);
		InvokeRepeating ("CheckEnemies", 0, 3);

		aliveVehicles = VehicleSet.Length > 0;

		// Starting a level costs one life. The saved count stays at 0 or above and defaults to 5;
		// a bought count above 5 is not cut.
		PlayerPrefs.SetInt ("Lives",Mathf.Clamp(PlayerPrefs.GetInt("Lives",5)-1,0,Mathf.Max(5,PlayerPrefs.GetInt("Lives",5))));

		if (Application.loadedLevel == 10 || Application.loadedLevel == 20)
		{
			nextButton.SetActive(false);
		}
	}
	
	void Update()
	{
		if (healthbar.value <= 0) 
		{						
			// This runs every frame while the bar stays empty, so the menu stays shown and
			// timeScale stays 0.
			Time.timeScale=0;
			GameControls.SetActive(false);
			GameOverMenu.SetActive(true);			
			PlayerPrefs.SetInt("adds",1);
			
		}
	}
	
	public void Pause()
	{
		if (paused) 
		{	
			PauseMenu.SetActive (false);
			GameControls.SetActive (true);
			Time.timeScale = 1;
		} 
		else 
		{	
			PauseMenu.SetActive (true);
			GameControls.SetActive (false);
			Time.timeScale = 0;
		}
		paused = !paused;
	}
	
	public void Restart()
	{
		Time.timeScale = 1;
		LoadingScreen.SetActive (true);
		Application.LoadLevelAsync (Application.loadedLevel);
	}
	
	public void Exit()
	{
		Time.timeScale = 1;
		LoadingScreen.SetActive (true);
		Application.LoadLevelAsync(0);
	}
	
	public void Next()
	{
		Time.timeScale = 1;
		LoadingScreen.SetActive (true);
		Application.LoadLevelAsync (Application.loadedLevel + 1);
	}
	
	private void CheckEnemies()
	{
        aliveVehicles = false;

        foreach (GameObject g in VehicleSet)
        {
            // A destroyed GameObject compares false in Unity, so any element still alive keeps the
            // level going.
            if (g)
            {
                aliveVehicles = true;
                break;
            }
        }

		EnemyCount = GameObject.FindGameObjectsWithTag ("BadGuy").Length;

        if (mypool.AllEnemiesEliminated && EnemyCount <= 0 && !aliveVehicles)
        {

            // A timeScale of 0 also halts this InvokeRepeating, so the reward below runs only
            // once.
            Time.timeScale= 0;

            // worldName stores the highest unlocked build index; for example, clearing level 4
            // raises it to 5 unless it is already higher.
            if (PlayerPrefs.GetInt (worldName, 1) < Application.loadedLevel + 1)
            {
                PlayerPrefs.SetInt (worldName, Application.loadedLevel + 1);
            }

            GameControls.SetActive (false);
            SuccessMenu.SetActive (true);

            // A win gives back a life, capped at 5 unless a bought count is above that.
            PlayerPrefs.SetInt ("Lives", Mathf.Clamp (PlayerPrefs.GetInt ("Lives", 5) + 1, 0, Mathf.Max (5, PlayerPrefs.GetInt ("Lives", 5) + 1)));
            
            lb.OnAddScoreToLeaderBorad();

            PlayerPrefs.SetInt ("adds", 1);
        }

	}
}
