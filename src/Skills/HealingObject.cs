/*
 * A field object with no character that adds HealPerSecond times the frame time to the player's HP
 * each frame, then marks itself for removal once RemainHealTime reaches zero.
 */
using UnityEngine;
using Assets.Scripts.Characters;
using Assets.Scripts.Scenes.Main;

namespace Assets.Scripts.Skills
{
	public class HealingObject : AbstractInFieldObject
	{
        public HealingObject()
        {
            Character = null;
        }

        public float HealPerSecond{get;set;}
        public float RemainHealTime{get;set;}


	    protected override void UpdateFrameImpl (float delta, FieldController controller)
	    {
            var player = controller.Player;
            // A player whose HP is zero or below is not healed, but the timer keeps running.
            if( 0 < player.CurrentHP)
            {
                player.CurrentHP += HealPerSecond * delta;
            }

            RemainHealTime -= delta;
            if(RemainHealTime <= 0)
            {
                RemoveRequest = true;
            }
	    }
	}
}
