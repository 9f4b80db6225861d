/*
 * Draws an on-screen gauge of a smoothed copy of the wheel's Rpm: a black-bordered white box with
 * a red bar growing up or down from its middle.
 */
using UnityEngine;

[RequireComponent(typeof(WheelRotation))]
public class WheelLogger : MonoBehaviour
{
  public int GaugeX = 20;
  public int GaugeY = 20;

  private WheelRotation wheelRotation;

  private Texture2D textureBorder;
  private Texture2D textureFill;
  private Texture2D textureGauge;

  private float rpm;

  void Awake()
  {
    this.wheelRotation = GetComponent<WheelRotation>();

    this.textureBorder = new Texture2D(1, 1);
    this.textureBorder.SetPixel(0, 0, Color.black);
    this.textureBorder.Apply();

    this.textureFill = new Texture2D(1, 1);
    this.textureFill.SetPixel(0, 0, Color.white);
    this.textureFill.Apply();

    this.textureGauge = new Texture2D(1, 1);
    this.textureGauge.SetPixel(0, 0, Color.red);
    this.textureGauge.Apply();
  }

  void FixedUpdate()
  {
    // Moves 5% of the gap toward the real Rpm each physics step, smoothing out jumps.
    this.rpm += (this.wheelRotation.Rpm - this.rpm) * 0.05f;
  }

  void OnGUI()
  {
    int borderWidth = 2;
    int width = 60;
    int height = 100;
    int maxRpm = 30;

    this.DrawRectangle(new Rect(this.GaugeX, this.GaugeY, width, height), this.textureBorder, this.textureFill, borderWidth);

    // Full scale is 30 rpm for either half: rpm 15 fills 25 of the 50 pixels above or below the
    // middle.
    float gaugeHeight = Mathf.Abs(this.rpm / maxRpm) * height / 2f;

    // Positive rpm raises the bar's top by its height so it grows upward; otherwise the bar starts
    // at the middle and grows down.
    GUI.DrawTexture(new Rect(GaugeX + borderWidth, GaugeY + height / 2f - (rpm > 0 ? gaugeHeight : 0), width - 2 * borderWidth, gaugeHeight), this.textureGauge);
  }

  private void DrawRectangle(Rect rect, Texture2D border, Texture2D fill, int borderWidth)
  {
    GUI.DrawTexture(rect, border);
    GUI.DrawTexture(new Rect(rect.x + borderWidth, rect.y + borderWidth, rect.width - 2 * borderWidth, rect.height - 2 * borderWidth), fill);
  }
}
