/*
 * Toggles a defence field: using it adds a DefenceSkillObject, and using it while one exists marks
 * that object for removal. With no cost, cast or recast, it can toggle on every Execute call, and
 * the ongoing charge drain is paid by the object itself.
 */
using System;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Characters;
using Assets.Scripts.Scenes.Main;

namespace Assets.Scripts.Skills
{
	public class DefenceSkill : AbstractSkill
	{
        public override String ICON_SPRITE_NAME { get { return "kanji360_sprites_12"; } }
        public override float RecastTime { get { return 0f; } }
        public override float CastTime { get { return 0f; } }
        public override float CoolTime { get { return 0f;} }
        public override float ChargeDrain { get { return 0f; } }

        // Use this for initialization
        public DefenceSkill () {}

        public int SkillLevel { get; set; }

        protected override void ExecuteSkill (MainSceneController controller,Vector3 position)
        {
            var player = controller._field.Player;
            // The type check is exact, so a subclass of DefenceSkillObject would not count as an
            // active defence.
            if(0 < controller._field.FieldObjects.Where(x => x.GetType().Equals(typeof(DefenceSkillObject))).Count())
            {
                DefenceSkillObject target = controller._field.FieldObjects.Where(x => x.GetType().Equals(typeof(DefenceSkillObject))).First() as DefenceSkillObject;
                target.RemoveRequest = true;
            }
            else
            {
                controller._field.AddCharacter( new DefenceSkillObject());
                // The sound plays only when the defence is switched on, not when it is switched
                // off.
                controller._soundController.PlayOneshot(SoundId.SKILL_DEFENCE);
            }
        }
	}
}
