using UnityEngine;

public class Palanca : MonoBehaviour
{
    public GameObject palanca;

    public bool girarPalanca;

    public Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        anim = palanca.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame, so changing girarPalanca starts or stops the lever animation on the
        // next frame.
        DestruirPiedra();
    }

    public void DestruirPiedra()
    {
        if (girarPalanca)
        {
            anim.enabled = true;
        }

        else
        {
            anim.enabled = false;
        }
    }
}
