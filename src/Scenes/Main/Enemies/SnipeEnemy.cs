/*
 * An enemy that closes in at 5 units per second until it is within distance 5. It then stops and
 * fires an inward bullet every ShotInterval seconds. It never hits the player itself and is
 * discarded only once it is flagged for removal.
 */
using UnityEngine;
using Assets.Scripts.Characters;
using Assets.Scripts.Types;

namespace Assets.Scripts.Scenes.Main.Enemies
{
    public class SnipeEnemy : AbstractEnemy
    {
        #region public logic parameter

        /// <summary>
        /// Snipeする周期。
        /// </summary>
        public float ShotInterval;
        /// <summary>
        /// 次にSnipeするまで待つ時間。
        /// </summary>
        public float ShotRemainTime;

        #endregion

        #region constructor

        public SnipeEnemy()
        {
        }


        #endregion

        #region override base methods

        public override bool UpdateFrame(float delta, FieldController controller, int currentLevel)
        {
            if (this.Character.RemoveRequest)
            {
                return true;
            }

            const float threshold = 5f;
            if (threshold < this.Character.Position.distance)
            {
                this.Character.Position.distance -= 5 * delta;
            }
            else
            {
                this.ShotRemainTime -= delta;
                if (this.ShotRemainTime <= 0)
                {
                    var parent = controller.Parent;
                    var bullet = parent._charaFactory
                        .CreateBullet("kanji360_sprites_1", this.Character.Position.ToVector3(Vector3.zero));
                    // The factory starts bullets at distance 0, so this moves the bullet to the
                    // enemy's position. Setting IsPlayers to false makes the bullet fly inward and
                    // damage the player.
                    bullet.Position = this.Character.Position;
                    bullet.IsPlayers = false;
                    parent._field.AddCharacter(bullet);
                    // Adding the interval keeps any overshoot; for example, an interval of 2 with
                    // -0.1 remaining gives 1.9.
                    this.ShotRemainTime += this.ShotInterval;
                }
            }
            return false;
        }

        #endregion
    }
}
