/*
 * Swaps a rock between an intact and a broken object. DestruirPiedra hides the intact one, shows
 * the broken one and turns off its collider. DestruirPiedra_ sets the collider and animator from
 * the destruirPiedra flag.
 */
using UnityEngine;

public class Piedra : MonoBehaviour
{
    public GameObject piedraDestruida;
    public GameObject piedraNormal;

    public bool destruirPiedra;
    public Collider2D col;
    public Animator anim;


    // Start is called before the first frame update
    void Start()
    {
        // Collider and animator come from the broken object, so it must carry both before Start
        // runs.
        col = piedraDestruida.GetComponent<Collider2D>();
        anim = piedraDestruida.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void DestruirPiedra_()
    {
        if (destruirPiedra)
        {

            col.enabled = false;
            anim.enabled = true;
        }

        else
        {
            col.enabled = true;
            anim.enabled = false;
            piedraDestruida.SetActive(true);
        }
    }

    public void DestruirPiedra()
    {
        piedraNormal.SetActive(false);       
        piedraDestruida.SetActive(true);
        col.enabled = false;
    }

    public void DestruirPiedra2()
    {

    }

}
