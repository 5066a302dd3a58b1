/*
 * Drives the visible wheel meshes from a WheelCollider. The distance moved forward since the last
 * frame is turned into spin on dWheel, and the collider's steer angle is turned into yaw on
 * cWheel. dWheel is then placed at the ground contact point, or at full suspension drop when in
 * the air.
 */
using UnityEngine;

public class WheelScript : MonoBehaviour
{
    public GameObject dWheel, cWheel;
    [HideInInspector]
    public WheelCollider wheelCol;

    public CarController carScript;

    float wheelRad;
    float rotThisFrame;
    float xDiff;
    
    Vector3 diffPos;
    Vector3 wheelRot;
    Vector3 prevPos;
    // Use this for initialization
    void Start()
    {
        wheelCol = GetComponent<WheelCollider>();
        wheelRad = wheelCol.radius;
    }

    // Update is called once per frame
    void LateUpdate()
    {



        diffPos = Vector3.zero;


        if (wheelCol.isGrounded)
        {
            diffPos = transform.position - prevPos;

            xDiff = transform.InverseTransformDirection(diffPos).z;
        }
        else
        {
            // In the air, the last forward step slowly fades out, so the wheel keeps spinning and
            // winds down.
            xDiff = Mathf.Lerp(xDiff, 0f, Time.deltaTime * 0.1f);
        }

        // Converts distance into degrees using the circumference: with a radius of 0.5, a step of
        // 0.1 gives 0.1 / 3.14 × 360 ≈ 11.5 degrees.
        rotThisFrame = xDiff / (Mathf.PI * wheelRad * 2f) * 360f;

        wheelRot += new Vector3(rotThisFrame,0f,0f);

        dWheel.transform.localEulerAngles = wheelRot;
        cWheel.transform.localEulerAngles = new Vector3(0f, wheelCol.steerAngle, 0f);

        prevPos = transform.position;


        WheelHit hit;

        if (wheelCol.GetGroundHit(out hit))
        {

            // Keeps the collider's x and z, and sets the height to one radius above the hit point
            // along the normal's vertical part.
            dWheel.transform.position = new Vector3(transform.position.x, hit.point.y + hit.normal.y * wheelRad, transform.position.z);

        }
        else
        {
            dWheel.transform.position = wheelCol.transform.position + new Vector3(0f, -wheelCol.suspensionDistance,0f);
        }

    }
}
