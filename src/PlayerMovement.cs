/*
 * Reads input in Update and moves the player through CharacterController2D in FixedUpdate, with
 * one extra jump allowed while falling after a ground jump. Tagged triggers collect items: the
 * trigger is destroyed, a sound plays, MixerControl is called, and a thought bubble plus the
 * matching item icon fade in, wait, then fade out. Update and FixedUpdate share jump1, and the
 * trigger handler and fade coroutines share rend1 and rend2.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    //Controla al player, le da valores y lo controla //
    private CharacterController2D characterController;
    public CharacterController2D controller;

    // Empieza a llamar alances del teclado, el controlador y animaciones //

    public float runSpeed = 40f;
    public Animator animator;
    private Rigidbody2D rb2d;

    public Transform Pies;

    public bool pausa = false;

    private AudioSource ASource;
    public AudioClip JumpSound;
    public AudioClip Shine;
    public AudioClip Water;

    private void Awake()
    {
        characterController = GameObject.Find("Player").GetComponent<CharacterController2D>();
    }

    // Contiene la variable de los controles horizontales y del salto //
    float horizontalMove = 0f; //variable
    bool jump1 = false;

    void Start()
    {
        // Collision between layers 8 and 10 is switched on here, and the setting is global to
        // Physics2D.
        Physics2D.IgnoreLayerCollision(8, 10, false);
        rb2d = GetComponent<Rigidbody2D>();
        ASource = GetComponent<AudioSource>();

        // The bubble and all four icons start fully transparent. rend1 keeps the bubble, while
        // rend2 ends on Item4 until a pickup points it elsewhere.
        rend1 = transform.Find("Thought").GetComponent<SpriteRenderer>();
        Color a = rend1.material.color;
        a.a = 0f;
        rend1.material.color = a;

        rend2 = transform.Find("Item1").GetComponent<SpriteRenderer>();
        Color b = rend2.material.color;
        b.a = 0f;
        rend2.material.color = b;

        rend2 = transform.Find("Item2").GetComponent<SpriteRenderer>();
        b = rend2.material.color;
        b.a = 0f;
        rend2.material.color = b;

        rend2 = transform.Find("Item3").GetComponent<SpriteRenderer>();
        b = rend2.material.color;
        b.a = 0f;
        rend2.material.color = b;

        rend2 = transform.Find("Item4").GetComponent<SpriteRenderer>();
        b = rend2.material.color;
        b.a = 0f;
        rend2.material.color = b;
    }

    // Update is called once per frame
    int njump;
    void Update()
    {
        // Cambio de animaciones //
        horizontalMove = Input.GetAxisRaw("Horizontal") * runSpeed;
        // Speed uses the absolute value, so left and right drive the same animation; full input
        // gives 40.
        animator.SetFloat("Speed", Mathf.Abs(horizontalMove));
        animator.SetFloat("VSpeed", rb2d.velocity.y);
        // Salto //
        if (Input.GetButtonDown("Jump"))
        {
            // GetButtonDown is true only on the frame of the press, so the request is kept here
            // until the next FixedUpdate uses or drops it.
            jump1 = true;
        }


    }

    void LateUpdate() //lateupdate espera a que update termine.
    {
    }

    public MixerControl BGM;
    public Fondo fondo;
    public Piedra piedra;
    private SpriteRenderer rend1;
    private SpriteRenderer rend2;
    public GameObject padreFlor;

    //-----------------------------------------------------------------------------------//

    // Controla el personaje //

    // Detección de triggers //
    void OnTriggerEnter2D(Collider2D col)
    {

        if (col.gameObject.tag == "Trigger1")
        {
            // Each item points rend2 at its own icon before fading. The fades read rend2 on every
            // step, so a later pickup moves a running fade onto the new icon. Destroying the
            // trigger prevents a second pickup.
            rend2 = transform.Find("Item1").GetComponent<SpriteRenderer>();
            Destroy(col.gameObject);
            ASource.PlayOneShot(Shine);
            StartFadeIn();
            BGM.MixerPlay1();
            BGM.MixerPlay1_();
        }
        if (col.gameObject.tag == "Trigger2")
        {
            rend2 = transform.Find("Item2").GetComponent<SpriteRenderer>();
            Destroy(col.gameObject);
            ASource.PlayOneShot(Shine);
            StartFadeIn();
            BGM.MixerPlay2();
            // The second item also hides both black backgrounds and swaps the rock for its broken
            // version with its collider off.
            fondo.FondoColor();
            piedra.DestruirPiedra();
        }
        if (col.gameObject.tag == "Trigger3")
        {
            rend2 = transform.Find("Item3").GetComponent<SpriteRenderer>();
            Destroy(col.gameObject);
            ASource.PlayOneShot(Shine);
            StartFadeIn();
            BGM.MixerPlay3();
        }
        if (col.gameObject.tag == "Trigger4")
        {
            rend2 = transform.Find("Item4").GetComponent<SpriteRenderer>();
            Destroy(col.gameObject);
            ASource.PlayOneShot(Shine);
            StartFadeIn();
            BGM.MixerPlay4();
        }


        // The valve trigger is not destroyed, so sound and activation repeat on every entry.
        if (col.gameObject.tag == "Valvula")
        {
            ASource.PlayOneShot(Water);
            Debug.Log("valvula");
            padreFlor.SetActive(true);
        }

    }

    private void FixedUpdate()
    {
        // Salto //
        var maskGround = LayerMask.GetMask("Ground");
        // A ground jump needs a pending press and a Ground hit within 0.03 units below Pies.
        // Movement of 40 at full input becomes 0.8 per step at a 0.02 s fixed step.
        if (Physics2D.Raycast(Pies.position, Pies.TransformDirection(Vector2.down), 0.03f, maskGround) && jump1)
        {
            // njump 1 marks one air jump as available.
            njump = 1;
            controller.Move(horizontalMove * Time.fixedDeltaTime, false, jump1);
            ASource.PlayOneShot(JumpSound);
            jump1 = false;
        }
        else
            controller.Move(horizontalMove * Time.fixedDeltaTime, false, false);


        // An air jump needs a later press while falling. A press while still rising is dropped,
        // and njump returns to 0, so only one air jump follows each ground jump.
        if (njump == 1)
            if (jump1)
            {

                if (rb2d.velocity.y < 0)
                {
                    // The impulse cancels the fall and adds 10: at mass 1 and vertical speed -4 it
                    // is 14, leaving the body rising at 10.
                    rb2d.AddForce(new Vector2(0.0f, -rb2d.velocity.y + 10), ForceMode2D.Impulse);
                    njump = 0;
                    ASource.PlayOneShot(JumpSound);
                }
                jump1 = false;
            }
        // A press that no jump could use is dropped, so it does not fire on landing.
        jump1 = false;
    }

    // Cambio de color del visto bueno //
    public System.Collections.IEnumerator FadeIn()
    {
        // Alpha rises by 0.05 every 0.025 s, about half a second to full, then holds 3 s.
        for (float f = 0.05f; f <= 1; f += 0.05f)
        {
            Color c1 = rend1.material.color;
            Color c2 = rend2.material.color;
            c1.a = f;
            c2.a = f;
            rend1.material.color = c1;
            rend2.material.color = c2;
            yield return new WaitForSeconds(0.025f);
        }
        yield return new WaitForSeconds(3f);

        StartFadeOut();
    }

    public System.Collections.IEnumerator FadeOut()
    {
        for (float f = 1; f > 0; f -= 0.05f)
        {
            Color c1 = rend1.material.color;
            Color c2 = rend2.material.color;
            c1.a = f;
            c2.a = f;
            rend1.material.color = c1;
            rend2.material.color = c2;
            yield return new WaitForSeconds(0.025f);
        }
        // The loop's last alpha is a small positive value, so both are set to exactly 0 here.
        Color col1 = rend1.material.color;
        Color col2 = rend2.material.color;
        col1.a = 0f;
        col2.a = 0f;
        rend1.material.color = col1;
        rend2.material.color = col2;
    }
    public void StartFadeIn()
    {
        StartCoroutine("FadeIn");
    }

    public void StartFadeOut()
    {
        StartCoroutine("FadeOut");
    }
}
