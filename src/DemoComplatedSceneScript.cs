/*
 * Button handlers for a closing screen: three open fixed web pages in the system browser and one
 * quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DemoComplatedSceneScript : MonoBehaviour
{
    public void YoutubeLink()
    {
        Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID");
    }

    public void WebsiteLink()
    {
        Application.OpenURL("http://www.studio-site.example");
    }

    public void PatreonLink()
    {
        Application.OpenURL("https://www.patreon.com/ExampleStudio");
    }

    public void QuitApp()
    {
        // Application.Quit does nothing while running inside the Unity editor.
        Application.Quit();
    }
}
