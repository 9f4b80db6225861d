/*
 * Fills this object's RawImage with a one-time snapshot taken by the assigned minimap camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class MinimapTextureGrabber : MonoBehaviour
{
    private RawImage imageTarget;
    public Snapshot minimapSnapshotCamera;

    private void Awake()
    {
        imageTarget = GetComponent<RawImage>();
        // This relies on the Snapshot's camera being set by its own Awake and having a target
        // texture.
        imageTarget.texture = minimapSnapshotCamera.GetSnapshot();
    }
}
