using UnityEngine;

public class VideoScript : MonoBehaviour
{
    public string imageFolderName;
    Object[] pictures;
    public bool loop;
    public float counter = 0f;
    public float speed = 0f;
    public bool moveToNextRoom = false;
    bool makeTexture = true;

    // Use this for initialization
    void Start()
    {
        // Frames play in the order Resources returns them.
        pictures = Resources.LoadAll(imageFolderName);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.anyKey && moveToNextRoom)
        {
            // Jumps to the end so the end-of-sequence branch also runs this frame.
            counter = pictures.Length;
            Application.LoadLevel("Main");
        }

        counter += speed * Time.deltaTime;

        if (makeTexture)
        {
            // Index is capped at the last picture, so at least one picture is needed.
            renderer.material.mainTexture = pictures[Mathf.Min(Mathf.CeilToInt(counter), pictures.Length - 1)] as Texture;
        }

        // The end counts as reached at Length - 1, once the last picture has been shown.
        if (counter >= pictures.Length - 1)
        {
            if (moveToNextRoom)
            {
                Application.LoadLevel("Main");
            }

            if (loop)
            {
                counter = 0f;
            }
            else
            {
                makeTexture = false;
            }
        }
    }
}
