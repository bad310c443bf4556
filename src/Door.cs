using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the hint sprite for five seconds when X is pressed while the player stands in the trigger.
/// </summary>
public class Door : MonoBehaviour
{
    private PlayerMovement playerMovement;
	private SpriteRenderer teclaX_;
    private SpriteRenderer aviso; 
    private bool dentro;
	void Start()
    {
        teclaX_ = transform.Find ("TeclaX_").gameObject.GetComponent<SpriteRenderer> (); 
        aviso = transform.Find ("Aviso").gameObject.GetComponent<SpriteRenderer> ();
        playerMovement = FindObjectOfType<PlayerMovement>();
    }

    void OnTriggerEnter2D (Collider2D col) { if (col.gameObject.tag == "Player") dentro = true; }
    void OnTriggerExit2D (Collider2D col) { if (col.gameObject.tag == "Player") dentro = false; }

    void Update () {
        if (dentro) {
            // GetKeyDown is read in Update while the player is inside, so a press on a frame
            // without a physics step is not missed.
            if(Input.GetKeyDown(KeyCode.X))
            {
                aviso.enabled=true;
                // A new press restarts the timer, so the sprite stays five seconds from the latest
                // press.
                StopAllCoroutines();
                StartCoroutine(Wait2Hide(5,aviso));
            }
        }
    }
    public IEnumerator Wait2Hide(float seconds, SpriteRenderer sr) 
    {
        yield return new WaitForSeconds(seconds);
        sr.enabled=false;
    }
}
