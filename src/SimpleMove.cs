using UnityEngine;

/// <summary>
/// Debug movement: W, A, S, D move the object along its own forward and right.
/// </summary>
public class SimpleMove : MonoBehaviour
{
    public float speed = 2f;

    void Update()
    {
        Vector3 move = Vector3.zero;
        if (Input.GetKey(KeyCode.W)) move += transform.forward;
        if (Input.GetKey(KeyCode.S)) move -= transform.forward;
        if (Input.GetKey(KeyCode.D)) move += transform.right;
        if (Input.GetKey(KeyCode.A)) move -= transform.right;
        transform.position += move * speed * Time.deltaTime;
    }
}
