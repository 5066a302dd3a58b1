using UnityEngine;


public class TirePopper : MonoBehaviour {

    public WheelCollider tire;//The tire wheel
    /// <summary>
    /// Static, so every TirePopper shrinks its tire to the same radius.
    /// </summary>
    public static float radius = 0.25f; //Radius of popped tire for the wheelcollider
    // Use this for initialization
    void Start() {
        
    }

    // Update is called once per frame
    void Update() {

    }


    /// <summary>
    /// Only sets the popped radius; nothing here restores it.
    /// </summary>
    public void PopTire()
    {
        tire.radius = radius;
    }




}
