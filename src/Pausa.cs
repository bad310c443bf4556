/*
 * In-game pause menu sharing the Options PlayerPrefs keys and colour handling. Escape shows its
 * Canvas, sets the player's pausa flag and stops time. Z or BotonContinuar hides it, applies the
 * invincibility toggle and restarts time. Restart and main-menu buttons reset the time scale
 * before loading their scenes. Settings load in OnEnable and save in OnDisable, not when the
 * Canvas is hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class Pausa : MonoBehaviour
{
    public UnityEngine.UI.Slider SoundVol;
	public UnityEngine.UI.Slider SFXVol;
	public UnityEngine.UI.InputField Nombre;
	public UnityEngine.UI.Toggle muteki;
	public GameObject ItemCountText;
	public GameObject MinusButton;
	private Image panel;
	private ToggleGroup toggles;
	private PlayerMovement playerMovement;
	public UnityEngine.UI.Toggle selected { 
        get 
        {
            return toggles.ActiveToggles().FirstOrDefault();
        }
    }
    private int ItemCount;
	private string ColorFondo, BGColor, playerName;
	
	
	public Data Datos {get; private set;}
	
	void Awake()
	{
		playerMovement = GameObject.Find("Player").GetComponent<PlayerMovement>();
        // Switching the toggle off does not change collisions by itself; layers 8 and 10 follow it
        // only once Invincible runs.
        muteki.isOn=false; 
	    // Turns off collisions between layers 8 and 11 for the whole physics world, not just this
	    // object.
	    Physics2D.IgnoreLayerCollision(8,11,true);
	}
	
	void Start()
    {
        panel = transform.Find ("Panel").gameObject.GetComponent<Image>(); 
		
	if (PlayerPrefs.HasKey("uicolor") == true) 
	{
		// The saved colour's toggle is turned on, so Update keeps that colour.
		foreach (Toggle t in GetComponentsInChildren<Toggle>()) if (t.name.ToLowerInvariant() == "ui" + BGColor) t.isOn = true;
		switch (BGColor) 
		{
		    case "blue":
			    panel.color = Color.blue;
			    break;
				
		    case "red":
			    panel.color = Color.red;
			    break;
				
		    case "green":
			    panel.color = Color.green;
			    break;
				
		    case "yellow":
			    panel.color = Color.yellow;
			    break;
		}
   }
   if (ItemCount < 1) 
   {
			 MinusButton.GetComponent<Button>().interactable = false;
   }
}
	

   void Update()
   {
	toggles = GetComponent<ToggleGroup>();
	// Runs every frame, even while paused, and sets ColorFondo, the value OnDisable saves.
	switch (selected.name)
	    {
			 case "UIBlue":
				 panel.color = Color.blue;
				 ColorFondo = "blue";
				 break;
			
			 case "UIRed":
				 panel.color = Color.red;
				 ColorFondo = "red";
				 break;
				
			 case "UIGreen":
				 panel.color = Color.green;
				 ColorFondo = "green";
				 break;
				
			 case "UIYellow":
				 panel.color = Color.yellow;
				 ColorFondo = "yellow";
				 break;
		} 
		 // Update keeps running at time scale 0, so these keys work while paused; Z calls
		 // BotonContinuar even when the menu is not open.
		 if (Input.GetKeyDown(KeyCode.Z)) 
		    {
			print("Volver");
			BotonContinuar();
		    } 
		 // Escape pauses: the mirror of BotonContinuar.
		 if (Input.GetKeyDown(KeyCode.Escape)) 
		    {
			gameObject.GetComponent<Canvas>().enabled = true;
			playerMovement.pausa=true;
			Time.timeScale=0;
		    } 
    }

	public void BotonContinuar() 
	{
		gameObject.GetComponent<Canvas>().enabled = false;
		Invincible();
                playerMovement.pausa=false;
		Time.timeScale=1;
    }
	public void ItemPlus1() 
	{
                ItemCount++;
                if (ItemCount > 0)
                {
                    MinusButton.GetComponent<Button>().interactable = true;
                }
                ItemCountText.GetComponent<Text>().text = "" + ItemCount;
             
	}
	public void ItemMinus1() 
	{
		ItemCount--;
		ItemCountText.GetComponent<Text>().text = "" + ItemCount;
		if (ItemCount < 1)
                {
                    MinusButton.GetComponent<Button>().interactable = false;
                }
		
    }
    
	public void BotonReiniciar() 
	{
		// Time scale carries across scene loads, so it is set back to 1 first or the loaded scene
		// would start frozen.
		Time.timeScale = 1;
		UnityEngine.SceneManagement.SceneManager.LoadScene("MainScene");
		
    }
	
	public void BotonMenuPrincipal() 
	{
		Time.timeScale = 1;
		 UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
    }
    
	public void Invincible() 
	{
		// Passing the toggle's state both adds and removes the layer 8/10 ignore, so turning it
		// off restores contact.
		Physics2D.IgnoreLayerCollision(8,10, muteki.isOn);
    }
	void OnEnable()
		{
		    SoundVol.value = PlayerPrefs.GetFloat("volumen");
		    SFXVol.value = PlayerPrefs.GetFloat("soundfx");
		    ItemCount = PlayerPrefs.GetInt("secretitem");
		    BGColor = PlayerPrefs.GetString("uicolor");
		    ItemCountText.GetComponent<Text>().text = "" + ItemCount;
		    Nombre.text = PlayerPrefs.GetString("playername");
		   print("Background was " + BGColor);
		}

		void OnDisable()
		{
			// These are the same keys Options uses, so each screen reads the values the other
			// saved.
			PlayerPrefs.SetFloat("volumen", SoundVol.value);
			PlayerPrefs.SetFloat("soundfx", SFXVol.value);
			PlayerPrefs.SetInt("secretitem", ItemCount);
			PlayerPrefs.SetString("playername", Nombre.text);
			PlayerPrefs.SetString("uicolor", ColorFondo);
		}
}
