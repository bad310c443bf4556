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
	void Start()
    {
        teclaX_ = transform.Find ("TeclaX_").gameObject.GetComponent<SpriteRenderer> (); 
        aviso = transform.Find ("Aviso").gameObject.GetComponent<SpriteRenderer> ();
        playerMovement = FindObjectOfType<PlayerMovement>();
    }

    void OnTriggerStay2D (Collider2D col) {
        if (col.gameObject.tag == "Player") {
            // GetKeyDown is read inside OnTriggerStay2D, which runs on the physics step, so a key
            // press may be missed on frames without a physics step.
            if(Input.GetKeyDown(KeyCode.X))
            {
                aviso.enabled=true;
                // Each press starts its own timer, so an earlier timer can hide the sprite before
                // the latest five seconds are up.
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
