/*
 * A special skill with a 10-second recast that sets the field's enemy time scale to 0.25. It adds
 * a SlowdownObject lasting 5 seconds per SkillLevel, and that object restores the scale when it
 * expires.
 */
using System;
using UnityEngine;
using Assets.Scripts.Characters;
using Assets.Scripts.Scenes.Main;

namespace Assets.Scripts.Skills
{
	public class SlowdownSkill : AbstractSkill,ISpecialSkill
	{
        public SlowdownSkill ()
        {

        }

        public override String ICON_SPRITE_NAME { get { return "kanji360_sprites_10"; } }
        public override float RecastTime { get { return 10f; } }
        public override float CastTime { get { return 0f; } }
        public override float CoolTime { get { return 0f;} }
        public override float ChargeDrain { get { return 0f; } }

        public int SkillLevel { get; set; }

        protected override void ExecuteSkill (MainSceneController controller,Vector3 position)
        {
            PlayerCharacterObject player = controller._field.Player;
            FieldController field = controller._field;
            SlowdownObject slowdownObject = new SlowdownObject();
            // At level 3 the slowdown lasts 15 seconds, longer than the 10-second recast. A second
            // cast can therefore overlap the first, and the first one's expiry then leaves the
            // scale at 0.25.
            slowdownObject.RemainSlowdownTime = 5*SkillLevel;

            field.AddCharacter(slowdownObject);
            controller._field.EnemyTimescale = 0.25f;
            controller._soundController.PlayOneshot(SoundId.SKILL_SLOW);
        }
    }
}
