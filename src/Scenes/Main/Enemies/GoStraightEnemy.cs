/*
 * An enemy that moves straight inward at 1 unit per second. Starting at distance 10, it reaches
 * the line after just over 9 seconds, damages the player by 5, and is discarded.
 */
using Assets.Scripts.Characters;
using Assets.Scripts.Types;
using UnityEngine;

namespace Assets.Scripts.Scenes.Main.Enemies
{
    public class GoStraightEnemy : AbstractEnemy
    {
        public GoStraightEnemy() { }

        public override bool UpdateFrame(float delta, FieldController controller, int currentLevel)
        {
            // An enemy that is already flagged is discarded without moving.
            if (this.Character.RemoveRequest)
            {
                return true;
            }

            this.Character.Position.distance -= 1 * delta;
            if (this.Character.Position.distance < 1)
            {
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
