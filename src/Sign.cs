using System.Collections;
using UnityEngine;

public class Sign : MonoBehaviour
{

	SpriteRenderer teclaX;
	SpriteRenderer letrero;
	bool dentro;
	Coroutine ocultarTeclaX, ocultarLetrero;

	
	

	// Start is called before the first frame update
	void Start()
	{
		teclaX = transform.Find("TeclaX").gameObject.GetComponent<SpriteRenderer>();
		letrero = transform.Find("Letrero").gameObject.GetComponent<SpriteRenderer>();
	}

	

	void OnTriggerEnter2D(Collider2D col)
	{		
		// Entering shows the X prompt, and it hides 3 s after the latest entry.
		if(col.gameObject.tag == "Player") { teclaX.enabled = true; dentro = true; if (ocultarTeclaX != null) StopCoroutine(ocultarTeclaX); ocultarTeclaX = StartCoroutine(Wait2Hide(3f, teclaX)); }		
	}

	void OnTriggerExit2D(Collider2D col) { if(col.gameObject.tag == "Player") dentro = false; }

	void Update() { 
		// X is read every frame while the player is inside the trigger, not on the physics step,
		// so no press is missed. The sign text hides 5 s after the latest press.
		if(dentro) { if (Input.GetKeyDown(KeyCode.X)) { letrero.enabled = true; if (ocultarLetrero != null) StopCoroutine(ocultarLetrero); ocultarLetrero = StartCoroutine(Wait2Hide(5f, letrero)); }	}			
	}		

	public IEnumerator Wait2Hide(float seconds, SpriteRenderer sr)
    {
        yield return new WaitForSeconds(seconds);
		sr.enabled = false;
    }
}
