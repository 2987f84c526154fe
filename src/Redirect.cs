/*
 * Opens the configured url with the platform's default handler.
 */
using UnityEngine;

public class Redirect : MonoBehaviour
{
    public string url;

    public void RedirectTo()
    {
        Application.OpenURL(url);
    }
}
