/// <summary>
/// The integer value is the sign of the engine's output.
/// </summary>
public enum ThrustDirection
{
  Forward = 1,
  None = 0,
  Reverse = -1
}
