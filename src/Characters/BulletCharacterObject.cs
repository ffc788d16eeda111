/*
 * A bullet that travels along a field radius. Player bullets fly outward and destroy the first
 * enemy they touch. Enemy bullets fly inward and damage the player once they get within distance
 * 1. Create only sets up the sprite, and CharacterFactory.CreateBullet fills in Position, LookAt
 * and IsPlayers afterwards.
 */
using System.Linq;
using UnityEngine;
using Assets.Scripts.Scenes.Main;
using Assets.Scripts.Types;

namespace Assets.Scripts.Characters
{
    public class BulletCharacterObject : AbstractInFieldObject
    {
        #region properties

        public BulletCharacterObject() { }

        public static BulletCharacterObject Create(GameObject template, Sprite spriteImage)
        {
            var result = new BulletCharacterObject
            {
                Character = GameObject.Instantiate(template)
            };

            result.Character.GetComponent<SpriteRenderer>().sprite = spriteImage;
            return result;
        }

        #endregion

        #region Object overrides

        protected override void UpdateFrameImpl(float delta, FieldController controller)
        {
            if (this.IsPlayers)
            {
                this.UpdatePlayerBullet(delta, controller);
            }
            else
            {
                this.UpdateEnemyBullet(delta, controller);
            }
        }

        private void UpdatePlayerBullet(float delta, FieldController controller)
        {
            // The bullet moves outward at 5 field units per second; for example, a delta of 0.02
            // adds 0.1 to distance.
            this.Position.distance += 5 * delta;
            // The hit radius is half the rendered sprite width.
            float radius = Character
                .GetComponent<SpriteRenderer>()
                .bounds.size.x / 2;
            var enemies = controller
                .FindEnemies(this.Position, radius);
            if (0 < enemies.Count())
            {
                // Only the first enemy returned is hit, and this bullet is used up along with it.
                var collisioned = enemies.ElementAt(0);
                collisioned.RemoveRequest = true;
                this.RemoveRequest = true;
                controller.Parent._soundController
                .PlayOneshot(SoundId.ENEMY_DEFEAT);
                controller.Parent
                .DefeatEnemy(this, collisioned);
                // Returning here skips the field check below for a bullet that is already flagged.
                return;
            }

            var pos = Position.ToVector3(Vector3.zero);
            // The bullet asks for removal whenever controller.InField reports true for its world
            // position.
            if (controller.InField(pos))
            {
                this.RemoveRequest = true;
            }
        }

        private void UpdateEnemyBullet(float delta, FieldController controller)
        {
            this.Position.distance -= 1 * delta;
            if(this.Position.distance < 1)
            {
                // The sound plays only when Damage returns a positive value, but the bullet is
                // removed either way.
                var soundEnable = 0 < controller.Damage(this, controller.Player, 0.5f);
                if (soundEnable)
                {
                    controller.Parent._soundController
                        .PlayOneshot(SoundId.ENEMY_REACH_LINE);
                }
                this.RemoveRequest = true;
            }
        }

        #endregion
    }
}
