/*
 * Patrolling enemy run each physics step. It moves at a signed horizontal speed and turns back
 * where a downward ray from its foot point finds no ground. It also turns toward a player seen
 * within 2 units on either side, and mirrors its sprite to match. Fireball hits lower its HP,
 * scale a health bar shown for two seconds, and destroy the enemy at zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy1 : MonoBehaviour {
	private Rigidbody2D rb2d;
	public bool colision;
	public bool detectaI;
	public bool detectaD;
	public Transform Malo;
	public Transform Pies;
	public float velocity = 1.0f;
	public float HP = 1.0f;
	private SpriteRenderer spriter;
	private SpriteRenderer healthbar;
	private Vector3 barScale;
	
	void Start()
	{
		rb2d = GetComponent<Rigidbody2D>();
		spriter= GetComponent <SpriteRenderer>();
		healthbar = transform.Find ("Healthbar").gameObject.GetComponent<SpriteRenderer> ();
		barScale = healthbar.transform.localScale;
	}
	
	void FixedUpdate()
	{	
	rb2d.velocity = new Vector2(velocity, rb2d.velocity.y);
	// los pies tocan el suelo
	var capaMask = LayerMask.GetMask("Ground"); 
	colision = Physics2D.Raycast(Pies.position, Pies.TransformDirection(Vector2.down), 0.5f, capaMask);
		if (colision == false)
		{
		velocity = -velocity;
		// Mirroring the foot point keeps the ground ray on the side it now walks toward, matching
		// the sign set in the player-detection branches below.
		Pies.localPosition = new Vector2(-Pies.localPosition.x, -0.24f);
		}
	// detecta personaje
	var detectaMask = LayerMask.GetMask("Player");
	detectaI = Physics2D.Raycast(Malo.position, Malo.TransformDirection(Vector2.left), 2f, detectaMask);
		if (detectaI == true)  // detecta a la izquierda
		{
			velocity = -Mathf.Abs(velocity);
			Pies.localPosition = new Vector2(-Mathf.Abs(Pies.localPosition.x), -0.24f);
		}
	else
		{
		detectaD = Physics2D.Raycast(Malo.position, Malo.TransformDirection(Vector2.right), 2f, detectaMask);
		if (detectaD==true) // detecta a la derecha
		{
			velocity = Mathf.Abs(velocity);
			Pies.localPosition = new Vector2(Mathf.Abs(Pies.localPosition.x), -0.24f);
			}
		}
	// manejo del flip
		bool spriteFlip;
		// Flips only when facing and direction disagree: flipX ends true for leftward or near-zero
		// speed and false above 0.01. For example, velocity -1 with flipX false sets it true.
		if (spriter.flipX == true)
		{
			spriteFlip = (velocity > 0.01f);
		}
		else
		{
			spriteFlip = (velocity < 0.01f);
		}
		
		if(spriteFlip)
		{
			spriter.flipX = !spriter.flipX;
		}
	}
	 private void OnCollisionEnter2D(Collision2D col)
	 {
		if (col.gameObject.tag == "Fireball")
		{
			// With the default HP of 1, the first hit leaves 0.4 (bar x-scale 0.4) and the second
			// gives -0.2, which destroys the enemy.
			HP -= 0.6f;
			barScale.x = HP;
			healthbar.enabled = true;
			healthbar.transform.localScale = barScale;
			Destroy(col.gameObject);
			if(HP<=0)
			{
				Destroy(this.gameObject);
			}
			StartCoroutine(Wait2Hide(2));

		}
	
     }
    public IEnumerator Wait2Hide(float seconds) 
    {
        yield return new WaitForSeconds(seconds);
        healthbar.enabled=false;
    }
	
	
	
	}	
