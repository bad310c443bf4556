/*
 * Game-state singleton: the first instance is stored in the static field and later ones destroy
 * themselves. PlayerDied or PlayerWon shows the overlay with its message, freezes time and sets
 * gameOver; Update then reloads the current scene on the Jump button.
 */
using UnityEngine;

public class GameControl : MonoBehaviour
{
	    public static GameControl instance;
		public GameObject Lienzo;
        public GameObject GameOverText;
		public GameObject YouWinText;
        public GameObject RestartText;
        public bool gameOver = false;
		
		void Awake()
        {
			// Time scale carries across scene loads, so a reload after the freeze would stay
			// paused without this reset.
			Time.timeScale = 1; 
            if (instance == null)
                instance = this;
            else if (instance != this)
                Destroy (gameObject);
	   }
		    
		void Update()
        {
            if (gameOver == true && Input.GetButtonDown("Jump")) 
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
            }
        }

		public void PlayerDied() 
		{
			Lienzo.SetActive(true); 
			GameOverText.SetActive(true);
            RestartText.SetActive(true);
			Time.timeScale = 0;
            gameOver = true;
        }
		
		public void PlayerWon() 
		{
			Lienzo.SetActive(true); 
			YouWinText.SetActive(true);
            RestartText.SetActive(true);
			Time.timeScale = 0;
            gameOver = true;
        }
		
    
}
