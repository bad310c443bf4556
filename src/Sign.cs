using System.Collections;
using UnityEngine;

public class Sign : MonoBehaviour
{

	SpriteRenderer teclaX;
	SpriteRenderer letrero;

	
	

	// Start is called before the first frame update
	void Start()
	{
		teclaX = transform.Find("TeclaX").gameObject.GetComponent<SpriteRenderer>();
		letrero = transform.Find("Letrero").gameObject.GetComponent<SpriteRenderer>();
	}

	

	void OnTriggerEnter2D(Collider2D col)
	{		
		// Entering shows the X prompt, and it hides after 3 s.
		if(col.gameObject.tag == "Player") { teclaX.enabled = true; StartCoroutine(Wait2Hide(3f, teclaX)); }		
	}

	void OnTriggerStay2D(Collider2D col) { 
		// X is read only on frames when the player is inside the trigger. The sign text hides
		// after 5 s.
		if(col.gameObject.tag == "Player") { if (Input.GetKeyDown(KeyCode.X)) { letrero.enabled = true; StartCoroutine(Wait2Hide(5f, letrero)); }	}			
	}		

	public IEnumerator Wait2Hide(float seconds, SpriteRenderer sr)
    {
        yield return new WaitForSeconds(seconds);
		sr.enabled = false;
    }
}
