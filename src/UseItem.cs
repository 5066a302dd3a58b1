/*
 * Lets an item be picked up, used and dropped, with the pose kept in step across clients over
 * Photon RPCs. The client whose GameManager.grabItem is this object sends the position and
 * rotation every frame. Other clients ease toward that pose while the item is held. Grab and Drop
 * send buffered RPCs that switch physics and colliders on every client. The Fire and Reload calls
 * are passed on to the PhotonView of itemScript.
 */
using UnityEngine;

[AddComponentMenu("Items/Use Item")]
public class UseItem : Photon.MonoBehaviour
{

    public enum ItemType { Generic, Gun, Grenade, C4 };
    public enum AmmoType {none,shotgun,ar15,ak47,pistol,c4,grenade,smokeGrenade };

    public Photon.MonoBehaviour itemScript;
    public bool isAutomatic = false;
    public bool isAdminOnly = false;

    public ItemType itemType;
    public AmmoType ammoType;

    public float maxClipAmmo;
    public float clipAmmo;

    public Collider[] colliders;
    public Mesh model;

    public bool isBeingHeld = false;

    public string name;
    public GameObject lHandPos,rHandPos;



    //internal variables
    private Vector3 prevPosition;
    private Vector3 prevAngle;
    private Vector3 realPos;
    private Quaternion realRot;
    private float lerpSpeed = 15f;



    void Start()
    {

    }


    void Update()
    {
        if (GameManager.grabItem == gameObject)
        {
            // Runs every frame while held locally, and SendInfo fills realPos and realRot on every
            // client, this one included.
            photonView.RPC("SendInfo", PhotonTargets.All, transform.position, transform.rotation);
        }
        else
        {
            if (isBeingHeld)
            {
                // With lerpSpeed 15 at 60 fps, each frame covers about a quarter of the remaining
                // gap.
                transform.position = Vector3.Lerp(transform.position, realPos, Time.deltaTime * lerpSpeed);
                transform.rotation = Quaternion.Lerp(transform.rotation, realRot, Time.deltaTime * lerpSpeed);
            }
        }
    }

    void LateUpdate()
    {
        // Running after Update, this records the pose of the previous frame, which Drop uses to
        // give the item a throw velocity.
        prevPosition = transform.position;
        prevAngle = transform.eulerAngles;
    }



    public void Fire1()
    {
        // Input is ignored while AimScript reports the gun inside a wall; the aiming state is sent
        // with the RPC.
        if (!AimScript.gunIsInWall)
        {
            itemScript.photonView.RPC("Fire1", PhotonTargets.All, AimScript.isAiming);
        }
    }

    public void Fire1Down()
    {
        if (!AimScript.gunIsInWall)
        {
            itemScript.photonView.RPC("Fire1Down", PhotonTargets.All, AimScript.isAiming);
        }
    }

    public void Fire1Up()
    {
        if (!AimScript.gunIsInWall)
        {
            itemScript.photonView.RPC("Fire1Up", PhotonTargets.All, AimScript.isAiming);
        }
    }


    public void Reload()
    {
        if (!AimScript.gunIsInWall)
        {
            itemScript.photonView.RPC("Reload", PhotonTargets.All);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Water")
        {
            Instantiate(GameManager.waterSplashSmall, new Vector3(transform.position.x, col.transform.position.y + 25f, transform.position.z), Quaternion.identity);
        }
    }

    public void Grab()
    {
        if(!isAdminOnly || (isAdminOnly && MenuScript.isAdmin))
        {
            if (!isBeingHeld)
            {
                // A C4 whose timing flag is set cannot be picked up; any other C4 is reset on all
                // clients first.
                if (itemType == ItemType.C4)
                {
                    if (GetComponent<C4Script>().timing)
                        return;

                    GetComponent<C4Script>().photonView.RPC("ResetC4", PhotonTargets.AllBuffered);
                }

                GameManager.grabItem = gameObject;
                transform.parent = GameManager.gunGoTo.transform;

                if (!isBeingHeld)
                {
                    // Buffered, so players who join later also see the item as held.
                    photonView.RPC("GrabRPC", PhotonTargets.AllBuffered);
                }
            }
        }
        else
        {
            GameManager.AddLocalChatMessage("Item is admin-only!");
        }
    }

    public void Drop()
    {
        GameManager.grabItem = null;
        // The final pose is sent before DropRPC so other clients release the item where the holder
        // released it.
        photonView.RPC("SendInfo", PhotonTargets.All, transform.position, transform.rotation);
        photonView.RPC("DropRPC", PhotonTargets.AllBuffered, transform.position, prevPosition, transform.eulerAngles, prevAngle);
        Debug.Log("Player dropped " + gameObject.name);
        transform.parent = null;

        AimScript.gunIsReloading = false;
    }
















    void OnCollisionEnter(Collision col)
    {
    }








    [RPC]
    void GrabRPC()
    {
        EnableColliders(false);
        isBeingHeld = true;
        rigidbody.isKinematic = true;
    }

    [RPC]
    void DropRPC(Vector3 pos, Vector3 prevPos, Vector3 rot, Vector3 prevRot)
    {
        gameObject.transform.parent = null;
        rigidbody.isKinematic = false;
        // Displacement over one frame times 30: moving 0.1 units in that frame throws the item at
        // 3 units per second.
        rigidbody.velocity = (pos - prevPos) * 30f;

        rigidbody.maxAngularVelocity = 50f;
        // Taken as the raw change in Euler angles over one frame, with a cap of 50 set just above.
        rigidbody.angularVelocity = (rot - prevRot);
        EnableColliders(true);
        isBeingHeld = false;
    }

    void EnableColliders(bool t)
    {
        foreach (Collider c in colliders)
        {
            // While held, the colliders become triggers, so the item stops pushing other objects
            // but can still trigger OnTriggerEnter, such as the water splash.
            c.isTrigger = !t;
        }
    }



    [RPC]
    void SendInfo(Vector3 pos, Quaternion rot)
    {
        realPos = pos;
        realRot = rot;
    }



}
