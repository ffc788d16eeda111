/*
 * Base for everything placed on the play field. Each frame, UpdateFrame copies the field-space
 * Position onto the attached GameObject and turns it toward LookAt, then hands control to the
 * subclass hook. RemoveRequest is a flag that subclasses and other objects set to ask for removal.
 */
using UnityEngine;
using Assets.Scripts.Scenes.Main;
using Assets.Scripts.Types;

namespace Assets.Scripts.Characters
{
    public abstract class AbstractInFieldObject
    {
        #region public property

        public GameObject Character;
        public bool RemoveRequest;
        public bool IsPlayers;

        public FieldVector Position;
        public FieldVector LookAt;

        #endregion

        #region abstrunct methods

        protected abstract void UpdateFrameImpl(float delta, FieldController controller);

        #endregion

        #region public methods

        public void UpdateFrame(float delta, FieldController controller)
        {
            if (Character != null)
            {
                var pos = this.Position.ToVector3(Vector3.zero);
                Character.transform.position = pos;
                // Player-side objects turn their up axis toward LookAt; all other objects turn
                // their down axis toward it.
                Character.transform.rotation
                    = Quaternion.FromToRotation(this.IsPlayers ? Vector3.up : Vector3.down, LookAt.ToVector3(pos));
            }

            UpdateFrameImpl(delta, controller);
        }

        #endregion
    }

}
