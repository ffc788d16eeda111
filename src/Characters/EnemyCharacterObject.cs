/*
 * A red-tinted enemy sprite whose own per-frame hook is empty. It only moves when the enemy
 * behaviour classes in Scenes.Main.Enemies change its Position through their Character field.
 */
using UnityEngine;
using Assets.Scripts.Scenes.Main;
using Assets.Scripts.Types;

namespace Assets.Scripts.Characters
{
    public class EnemyCharacterObject : AbstractInFieldObject
    {
        #region Properties

        public EnemyCharacterObject() { }

        public static EnemyCharacterObject Create(GameObject template, Sprite spriteImage, FieldVector position)
        {
            // The spawn rotation is built exactly as AbstractInFieldObject.UpdateFrame builds it
            // for a non-player object facing a LookAt of angle 0 and distance 0. This means the
            // first frame's pose already matches what later updates set.
            var result = new EnemyCharacterObject
            {
                Character = GameObject.Instantiate(
                template,
                position.ToVector3(Vector3.zero),
                Quaternion.FromToRotation(
                        Vector3.down,
                        new FieldVector
                        {
                            angle = 0,
                            distance = 0
                        }.ToVector3(position.ToVector3(Vector3.zero)))),
                Position = position,
                LookAt = new FieldVector
                {
                    angle = 0,
                    distance = 0
                },
                IsPlayers = false
            };
            result.Character.GetComponent<SpriteRenderer>().sprite = spriteImage;
            result.Character.GetComponent<SpriteRenderer>().color = Color.red;
            return result;
        }

        #endregion

        #region AbstractInFieldObject overrides

        protected override void UpdateFrameImpl(float delta, FieldController controller)
        {
            // do-nothings.
        }

        #endregion
    }
}
