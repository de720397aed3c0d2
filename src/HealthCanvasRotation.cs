using UnityEngine;

public class HealthCanvasRotation : MonoBehaviour
{
    [SerializeField] private GameObject Camera;
    // Start is called before the first frame update
    void Start()
    {
        Camera = GameObject.FindGameObjectWithTag("MainCamera");
    }

    // Update is called once per frame
    void Update()
    {
        transform.LookAt(new Vector3(-Camera.transform.position.x * 2, -Camera.transform.position.y * 2, -Camera.transform.position.z*2));
        transform.LookAt(Camera.transform);

        // LookAt points the forward axis at the camera; the 180-degree turn makes the canvas face
        // the viewer so it reads correctly.
        transform.Rotate(Vector3.up, 180.0f);
    }
}
