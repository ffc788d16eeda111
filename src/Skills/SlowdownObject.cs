using UnityEngine;
using Assets.Scripts.Characters;
using Assets.Scripts.Scenes.Main;

namespace Assets.Scripts.Skills
{
	/// <summary>
	/// Restores the enemy timescale to 1 when its timer ends.
	/// </summary>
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
                // This resets to 1 even if another slowdown is still running.
                controller.EnemyTimescale = 1f;
                RemoveRequest = true;
            }
	    }
	}
}
