/*
 * Closes the running application when QuitGame is called.
 */
using UnityEngine;

public class QuitButton : MonoBehaviour
{
    public void QuitGame()
    {
        Application.Quit();
    }
}
