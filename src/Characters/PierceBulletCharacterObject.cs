/*
 * A player bullet that flies outward at 2 units per second and keeps going after a hit. It flags
 * the first enemy within half its sprite width for removal and reports the defeat, but it never
 * flags itself on a hit.
 */
using System.Linq;
using UnityEngine;
using Assets.Scripts.Scenes.Main;
using Assets.Scripts.Types;

namespace Assets.Scripts.Characters
{
    public class PierceBulletCharacterObject : AbstractInFieldObject
    {
        #region properties

        public PierceBulletCharacterObject() { }

        public static PierceBulletCharacterObject Create(GameObject template, Sprite spriteImage)
        {
            var result = new PierceBulletCharacterObject
            {
                Character = GameObject.Instantiate(template)
            };

            result.Character.GetComponent<SpriteRenderer>().sprite = spriteImage;
            return result;
        }

        #endregion

        protected override void UpdateFrameImpl(float delta, FieldController controller)
        {
            this.Position.distance += 2 * delta;
            float radius = Character
                .GetComponent<SpriteRenderer>()
                .bounds.size.x / 2;
            var enemies = controller
                .FindEnemies(this.Position, radius);
            if (0 < enemies.Count())
            {
                var collisioned = enemies.ElementAt(0);
                collisioned.RemoveRequest = true;
                controller.Parent._soundController.PlayOneshot(SoundId.ENEMY_DEFEAT);
                controller.Parent.DefeatEnemy(this, collisioned);
                // A frame with a hit returns early, so the bullet survives and keeps checking on
                // later frames.
                return;
            }

            var pos = Position.ToVector3(Vector3.zero);
            // The only place this bullet flags itself for removal is here, when controller.InField
            // reports true for its world position.
            if (controller.InField(pos))
            {
                RemoveRequest = true;
            }
        }
    }
}
