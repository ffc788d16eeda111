/*
 * A field object with no character that drains the player's charge by 0.3 per second. When a
 * frame's drain is not smaller than the remaining charge, it plays the break sound and marks
 * itself for removal without deducting anything; at 60 frames per second each frame costs 0.005.
 */
using UnityEngine;
using Assets.Scripts.Characters;
using Assets.Scripts.Scenes.Main;

namespace Assets.Scripts.Skills
{
	public class DefenceSkillObject : AbstractInFieldObject
	{
        public DefenceSkillObject()
        {
            Character = null;
        }

	    protected override void UpdateFrameImpl (float delta, FieldController controller)
	    {
            float drain = delta * 0.3f;

            var player = controller.Player;

            if(drain < player.CurrentCharge)
            {
                player.CurrentCharge -= drain;
            }
            else
            {
                controller.Parent._soundController.PlayOneshot(SoundId.SKILL_TOGGLE_BREAK);

                RemoveRequest = true;
            }
	    }
	}
}
