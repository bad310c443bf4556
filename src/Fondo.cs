using UnityEngine;

public class Fondo : MonoBehaviour
{
    public GameObject fondoNegro1;
    public GameObject fondoNegro2;

    // 0 no
    // 1 si
    public bool fondosNegros;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void FondoColor_()
    {
        if (fondosNegros)
        {
            fondoNegro1.SetActive(true);
            fondoNegro2.SetActive(true);
        }

        else
        {
            fondoNegro1.SetActive(false);
            fondoNegro2.SetActive(false);
        }


    }

    /// <summary>
    /// Called on item 2. It always hides both black backgrounds, whatever fondosNegros holds.
    /// </summary>
    public void FondoColor()
    {
        fondoNegro1.SetActive(false);
        fondoNegro2.SetActive(false);
    }

}
