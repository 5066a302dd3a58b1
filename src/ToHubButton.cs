using UnityEngine;

public class ToHubButton : MonoBehaviour
{
    public Texture2D ButtonTexture;
    private Rect ButtonRect;
    static ToHubButton kept;
	
	void Start ()
    {
		if(ButtonTexture == null)
        {
            gameObject.SetActive(false);
            return;
        }
        
        // Adds 4 px to the texture size and anchors the rect to the bottom-right corner of the
        // screen.
        int width = ButtonTexture.width + 4;
        int height = ButtonTexture.height + 4;
        ButtonRect = new Rect(Screen.width - width, Screen.height - height, width, height);

        // Kept across scene loads so the button exists in every scene; the copy that loading
        // its scene again makes goes.
        if (kept != null)
        {
            Destroy(gameObject);
            return;
        }
        kept = this;
        DontDestroyOnLoad(gameObject);
	}
    public void OnGUI()
    {
        // Scene index 0 is where the button returns to, so the button is hidden there.
        if (Application.loadedLevel != 0)
        {
            if (GUI.Button(ButtonRect, ButtonTexture))
            {
                PhotonNetwork.Disconnect();
                Application.LoadLevel(0);
            }
        }
    }
}
