/*
 * Each frame, multiplies the alpha of an optional Image and Text by GameManager.guiAlpha, using
 * the colors captured in Start as the full-opacity reference, so guiAlpha 0.5 halves each one's
 * original alpha.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI Scripts/Fadeout")]
public class UI_Fadeout : MonoBehaviour {
    public Image img;
    public Text text;
    private Color defImg;
    private Color defText;

	// Use this for initialization
	void Start () {
	    if(img != null)
        {
            defImg = img.color;
        }
        if(text != null)
        {
            defText = text.color;
        }
	}
	
	// Update is called once per frame
	void Update () {

        if (img != null)
        {
            img.color = new Color(defImg.r, defImg.g, defImg.b, defImg.a * GameManager.guiAlpha);
        }
        if (text != null)
        {
            // A zero duration applies the new alpha at once; the text's alpha is changed through
            // CrossFadeAlpha and not written into its color.
            text.CrossFadeAlpha(defText.a * GameManager.guiAlpha, 0f, true);
        }
	}
}
