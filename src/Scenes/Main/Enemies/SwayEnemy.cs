/*
 * Moves an enemy inward along a spiral around the field centre, and at each timed check may flip
 * its turning direction on a coin toss, firing a bullet from its own position when it does. Once
 * it comes closer than distance 1 it damages the player and flags itself for removal. Returning
 * true tells the field controller to drop it from its enemy list.
 */
using Assets.Scripts.Characters;
using Assets.Scripts.Types;
using UnityEngine;

namespace Assets.Scripts.Scenes.Main.Enemies
{
  public class SwayEnemy : AbstractEnemy
  {
    /// <summary>
    /// One full turn in radians. It is the base for the turning rate and the bound used to wrap the
    /// angle.
    /// </summary>
    private static readonly float CIRCULATE_LENGTH = Mathf.PI * 2f;

    /// <summary>
    /// 円周運動の方向
    /// </summary>
    public bool Direction;

    public float DirectionCheckRemain;

    public float DirectionCheckInterval;

    public override bool UpdateFrame(float delta, FieldController controller, int currentLevel)
    {
      if (this.Character.RemoveRequest)
      {
        return true;
      }

      this.DirectionCheckRemain -= delta;
      if (this.DirectionCheckRemain < 0.0f)
      {
        if (UnityEngine.Random.value < 0.5f)
        {
          this.Direction = !this.Direction;
          var mainScene = controller.Parent;
          var bullet = mainScene._charaFactory.CreateBullet(
              "kanji360_sprites_1",
              this.Character.Position.ToVector3(Vector3.zero));
          bullet.Position = this.Character.Position;
          bullet.IsPlayers = false;
          mainScene._field.AddCharacter(bullet);
        }
        // Adding the interval, rather than resetting to it, keeps the check cadence steady when a
        // frame overshoots zero.
        this.DirectionCheckRemain += this.DirectionCheckInterval;
      }

      // The radius shrinks by 0.25 per second and the angle makes a full circle every 16 seconds.
      // From the spawn distance of 10, reaching 1 takes 36 seconds of scaled time.
      this.Character.Position.distance = this.Character.Position.distance - 0.25f * delta;
      this.Character.Position.angle = this.Character.Position.angle +
          (this.Direction ? +1.0f : -1.0f) * CIRCULATE_LENGTH * (delta * 0.0625f);

      // Wraps the angle back into 0 to 2π so it does not grow without bound.
      if (CIRCULATE_LENGTH < this.Character.Position.angle)
      {
        this.Character.Position.angle -= CIRCULATE_LENGTH;
      }
      else if (this.Character.Position.angle < 0.0f)
      {
        this.Character.Position.angle += CIRCULATE_LENGTH;
      }

      if (this.Character.Position.distance < 1.0f)
      {
        // The sound plays only when Damage reports positive damage, so a cancelled hit stays
        // silent here.
        if (0 < controller.Damage(
            this.Character, controller.Player, 5.0f))
        {
          controller.Parent._soundController.PlayOneshot(SoundId.ENEMY_REACH_LINE);
        }
        this.Character.RemoveRequest = true;
        return true;
      }

      return false;
    }
  }
}
