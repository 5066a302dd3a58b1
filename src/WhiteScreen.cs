/*
 * Sets the alpha of a white full-screen panel, which eases toward a target that any code can set
 * through the static SetWhite methods.
 */
using UnityEngine;

public class WhiteScreen : MonoBehaviour
{

    public static float whiteScreenA;
    public static float whiteScreenALerp;

    static float speed = 15f;
    public UnityEngine.UI.Image panel;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        panel.color = new Color(1f, 1f, 1f, whiteScreenALerp);

        whiteScreenALerp = Mathf.MoveTowards(whiteScreenALerp, whiteScreenA, Time.deltaTime * speed);
    }


    /// <summary>
    /// The speed given here also stays in place for later fades.
    /// </summary>
    public static void SetWhite(float amount,float s)
    {
        speed = s;
        whiteScreenA = amount;
    }
    /// <summary>
    /// Sets both the target and the shown alpha, so the change takes effect at once with no fade.
    /// </summary>
    public static void SetWhite(float set)
    {
        whiteScreenA = set;
        whiteScreenALerp = set;
    }
}
