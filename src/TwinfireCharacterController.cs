using System;
using UnityEngine;

namespace TwinfireSally
{
  /// <summary>
  /// Directions a player may not move in. X blocks both x directions.
  /// </summary>
  [Flags]
  public enum MovementRestrictions
  {
    None = 0,
    X = 1,
    ZPositive = 2,
    ZNegative = 4,
    All = X | ZPositive | ZNegative
  }

  /// <summary>
  /// Moves the player on the x/z plane from its Rewired "Horizontal" and "Vertical" axes.
  /// </summary>
  [RequireComponent(typeof(PlayerInfo))]
  public class TwinfireCharacterController : MonoBehaviour
  {
    public float Speed = 5f;
    public MovementRestrictions MovementRestrictions = MovementRestrictions.None;
    public bool DoRotations = true;

    private Rewired.Player player;

    void Start()
    {
      this.player = Rewired.ReInput.players.GetPlayer(this.GetComponent<PlayerInfo>().PlayerId);
    }

    void Update()
    {
      var movement = new Vector3(this.player.GetAxis("Horizontal"), 0, this.player.GetAxis("Vertical"));

      if (this.MovementRestrictions.HasFlag(MovementRestrictions.X))
      {
        movement.x = 0;
      }

      if ((this.MovementRestrictions.HasFlag(MovementRestrictions.ZPositive) && movement.z > 0)
        || (this.MovementRestrictions.HasFlag(MovementRestrictions.ZNegative) && movement.z < 0))
      {
        movement.z = 0;
      }

      this.transform.position += movement * this.Speed * Time.deltaTime;

      // Faces where it moves, turning only about the vertical axis.
      if (this.DoRotations && movement.magnitude > 0)
      {
        this.transform.rotation = Quaternion.Euler(0, Mathf.Atan2(movement.x, movement.z) * Mathf.Rad2Deg, 0);
      }
    }
  }
}
