/*
 * An enemy that spirals inward. Each frame it turns at a rate of one full circle per 16 seconds
 * and closes in at 1 unit per second. On reaching distance 1 it damages the player by 5 and is
 * discarded.
 */
using Assets.Scripts.Types;
using UnityEngine;

namespace Assets.Scripts.Scenes.Main.Enemies
{
    public class CirculateEnemy : AbstractEnemy
    {
        #region Constants

        /// <summary>
        /// 一周分の角度
        /// </summary>
        private static readonly float CIRCULATE_LENGTH = 2 * Mathf.PI;


        #endregion

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CirculateEnemy()
        {
        }

        public override bool UpdateFrame(float delta, FieldController controller, int currentLevel)
        {
            // An enemy that is already flagged, for example because a bullet hit it, is discarded
            // without moving.
            if (this.Character.RemoveRequest)
            {
                return true;
            }

            // The angle grows by 2π × delta / 16; with delta 0.5, it grows by π/16.
            this.Character.Position.angle += CIRCULATE_LENGTH * (delta / 16);
            this.Character.Position.distance -= 1 * delta;
            if (CIRCULATE_LENGTH < this.Character.Position.angle)
            {
                this.Character.Position.angle -= CIRCULATE_LENGTH;
            }

            if (this.Character.Position.distance < 1)
            {
                // The sound plays only when Damage returns a positive value.
                var soundEnable = 0 < controller.Damage(this.Character, controller.Player, 5);
                if (soundEnable)
                {
                    controller.Parent._soundController
                        .PlayOneshot(SoundId.ENEMY_REACH_LINE);
                }
                this.Character.RemoveRequest = true;
                return true;
            }

            return false;
        }
    }
}
