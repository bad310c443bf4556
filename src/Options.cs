/*
 * Options menu backed by PlayerPrefs. OnEnable loads the volume sliders, secret-item count, saved
 * colour name and player name, and OnDisable writes them back. Start applies the saved panel
 * colour and switches on its toggle. Update then follows the active toggle in the group,
 * recolouring the panel and recording the colour name to save. Plus and minus buttons edit the
 * item count.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class Options : MonoBehaviour
{
    public UnityEngine.UI.Slider SoundVol;
	public UnityEngine.UI.Slider SFXVol;
	public UnityEngine.UI.InputField Nombre;
	public GameObject ItemCountText;
	public GameObject MinusButton;
	private Image panel;
	private ToggleGroup toggles;
	public UnityEngine.UI.Toggle selected { 
        get 
        {
            return toggles.ActiveToggles().FirstOrDefault();
        }
    }

    private int ItemCount;
	private string ColorFondo, BGColor, playerName;
	
	public Data Datos {get; private set;}
	
	void Start()
    {
        panel = transform.Find ("Panel").gameObject.GetComponent<Image>(); 
		
	if (PlayerPrefs.HasKey("uicolor") == true) 
	{
		// BGColor is filled in OnEnable, which runs before Start, so the saved colour is available
		// here. Its toggle is turned on, so Update keeps that colour.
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
	// The selected property reads toggles, so the assignment above must come first; only the four
	// UI colour toggle names change anything.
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
    }

	public void BotonVolver() 
	{
		// Only the Canvas is hidden; the component stays enabled, so OnDisable does not run and
		// nothing is saved here.
		gameObject.GetComponent<Canvas>().enabled = false;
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
		// From a count of 0, minus is disabled and ItemPlus1 re-enables it at 1, so the buttons
		// cannot take the count below zero.
		if (ItemCount < 1)
        {
            MinusButton.GetComponent<Button>().interactable = false;
        }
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
			PlayerPrefs.SetFloat("volumen", SoundVol.value);
			PlayerPrefs.SetFloat("soundfx", SFXVol.value);
			PlayerPrefs.SetInt("secretitem", ItemCount);
			PlayerPrefs.SetString("playername", Nombre.text);
			// ColorFondo holds the last colour Update matched, so the toggle choice is saved
			// rather than the loaded BGColor.
			PlayerPrefs.SetString("uicolor", ColorFondo);
		}
}
