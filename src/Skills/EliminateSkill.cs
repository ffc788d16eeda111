/*
 * A special skill with a 60-second recast that empties the player's charge and marks for removal
 * every enemy that FieldController.FindEnemies returns around the target, with a search value that
 * grows with SkillLevel.
 */
using System;
using UnityEngine;
using Assets.Scripts.Scenes.Main;
using Assets.Scripts.Characters;

namespace Assets.Scripts.Skills
{
	public class EliminateSkill : AbstractSkill,ISpecialSkill
	{
        // Use this for initialization
        public EliminateSkill ()
        {

        }

        public override String ICON_SPRITE_NAME { get { return "kanji360_sprites_15"; } }
        public override float RecastTime { get { return 60f; } }
        public override float CastTime { get { return 0f; } }
        public override float CoolTime { get { return 0f;} }
        public override float ChargeDrain { get { return 0f; } }


        public int SkillLevel { get; set; }

        protected override void ExecuteSkill (MainSceneController controller,Vector3 position)
        {
            controller._soundController.PlayOneshot(SoundId.SKILL_ELIMINATE);
            controller._field.Player.CurrentCharge = 0f;
            FieldController field = controller._field;
            // The centre and the point are the same, so the range has distance 0 and angle
            // Atan2(0, 0), which is 0.
            var range = Types.FieldVector.ToField(position,position);
            // The second argument is 2.5 per level, for example 5 at level 2.
            foreach(var e in field.FindEnemies(range,2.5f*SkillLevel))
            {
                e.RemoveRequest = true;
            }
        }
	}
}
