/*
 * An in-field object whose per-frame hook is empty, so only the base class's sprite placement runs
 * each frame. It is a separate class from the enemy behaviour of the same name in
 * Scenes.Main.Enemies.
 */
using Assets.Scripts.Scenes.Main;
using Assets.Scripts.Types;
using UnityEngine;

namespace Assets.Scripts.Characters.Enemies
{
    public class GoStraightEnemy : AbstractInFieldObject
    {
        public GoStraightEnemy()
        {
        }

        protected override void UpdateFrameImpl(float delta, FieldController controller)
        {
        }
    }
}
