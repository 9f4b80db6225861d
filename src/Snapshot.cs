/*
 * Renders its camera once on demand and copies the result into a new readable Texture2D.
 */
using UnityEngine;

public class Snapshot : MonoBehaviour
{
    private bool isFirstRender = true;
    private Camera camera;
    private bool hasRunFixedUpdate;

    private void Awake()
    {
        camera = GetComponent<Camera>();
    }

    public Texture2D GetSnapshot()
    {
        RenderTexture previous = RenderTexture.active;
        // ReadPixels reads from the active RenderTexture, so the camera's target is made active
        // first; the camera must have a target texture.
        RenderTexture.active = camera.targetTexture;
        camera.Render();
        Texture2D texture = new Texture2D(camera.targetTexture.width, camera.targetTexture.height);
        texture.ReadPixels(new Rect(0, 0, camera.targetTexture.width, camera.targetTexture.height), 0, 0);
        // Apply uploads the read pixels so the texture can be shown, for example by a RawImage.
        texture.Apply();
        // The previous active texture is restored so other rendering is unaffected.
        RenderTexture.active = previous;

        return texture;
    }
}
