/*
 * When the saved PixelGraphic preference is "Active" and the OptionGame component's
 * exceptionsLevel is false, the camera renders into a loaded render texture instead of the screen.
 */
using UnityEngine;

public class CameraStart : MonoBehaviour
{
    void Start()
    {
        // Exceptions level Start
        if (PlayerPrefs.GetString("PixelGraphic", "None") == "Active" 
            && 
            GameObject.FindWithTag("ControllerOptionGame").gameObject.transform.Find("OptionGame").gameObject.GetComponent<OptionGame>().exceptionsLevel == false)
        {
            FunctionPixelGraphic();
        }
    }

    private void FunctionPixelGraphic() { GetComponent<Camera>().targetTexture = Resources.Load("Game/PixelGraphic/PixelGraphic_Texture") as RenderTexture; }
}
