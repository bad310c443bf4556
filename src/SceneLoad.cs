/*
 * Loads a scene by build index, or quits the application.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class SceneLoad : MonoBehaviour
{
    
    public void LoadByIndex(int sceneIndex)
    {
        SceneManager.LoadScene(sceneIndex);
    }
    public void SalirDelJuego()
    {
        Application.Quit();
    }
    
}
