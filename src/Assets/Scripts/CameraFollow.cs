using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform target;
    /// <summary>
    /// Fraction of the remaining gap closed per second. At 2 and 60 fps, about 3% per frame.
    /// </summary>
    public float FollowSpeed = 2f;
    /// <summary>
    /// Captured in Start so the camera never moves vertically.
    /// </summary>
    private float fixedY;

    // Start is called before the first frame update
    void Start()
    {
        // Store the fixed Y-axis value
        fixedY = transform.position.y;
    }

    // Update is called once per frame
    void Update()
    {
        // Create a new target position with the fixed Y-axis value
        Vector3 newPosition = new Vector3(target.position.x, fixedY, -10f);
        // Moves the camera to the new position smoothly
        transform.position = Vector3.Slerp(transform.position, newPosition, FollowSpeed * Time.deltaTime);
    }
}
