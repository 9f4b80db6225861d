/*
 * Moves this object's parent on the ground plane using the legacy Horizontal/Vertical axes,
 * relative to the main camera's view.
 */
using Rewired;
using UnityEngine;

public class PlatformMovement : MonoBehaviour
{
    public float MovementSpeed = 1f;
    public float RotationSpeed = 1f;

    private void Start()
    {
    }

    private void Update()
    {
        Vector3 inputVector = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
        Vector3 camForward = Camera.main.transform.forward;
        // The y component is dropped and the vector renormalized, so a tilted camera does not slow
        // movement or push it vertically.
        camForward.y = 0;
        camForward.Normalize();
        Vector3 camRight = Camera.main.transform.right;
        camRight.y = 0;
        camRight.Normalize();
        Vector3 movement = inputVector.x * camRight + inputVector.z * camForward;
        // Translate defaults to local space, so the movement is applied along the parent's own
        // axes.
        transform.parent.transform.Translate(movement * MovementSpeed * Time.deltaTime);
    }
}
