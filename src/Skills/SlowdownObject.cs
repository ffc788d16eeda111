/*
 * A field object with no character that times one slowdown. Each frame it subtracts the elapsed
 * time from RemainSlowdownTime; once that reaches zero, it marks itself for removal and may reset
 * EnemyTimescale.
 */
using System.Linq;
using UnityEngine;
using Assets.Scripts.Characters;
using Assets.Scripts.Scenes.Main;

namespace Assets.Scripts.Skills
{
	public class SlowdownObject : AbstractInFieldObject
	{
	    public SlowdownObject()
        {
            Character = null;
        }

        public float RemainSlowdownTime{get;set;}

	    protected override void UpdateFrameImpl (float delta, FieldController controller)
	    {
            RemainSlowdownTime -= delta;
            if(RemainSlowdownTime <= 0)
            {
                RemoveRequest = true;
                // Full speed comes back only when no other slowdown is still running.
                if(!controller.FieldObjects.Any(x => x is SlowdownObject && !x.RemoveRequest))
                {
                    controller.EnemyTimescale = 1f;
                }
            }
	    }
	}
}
