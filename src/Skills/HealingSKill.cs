/*
 * A special skill with a 10-second recast that spawns a HealingObject. The object restores MaxHP
 * times SkillLevel / 4 in total, spread over 10 / SkillLevel seconds.
 */
using System;
using UnityEngine;
using Assets.Scripts.Characters;
using Assets.Scripts.Scenes.Main;

namespace Assets.Scripts.Skills
{
	public class HealingSKill : AbstractSkill,ISpecialSkill
	{
        public HealingSKill ()
        {

        }

        public override String ICON_SPRITE_NAME { get { return "kanji360_sprites_9"; } }
        public override float RecastTime { get { return 10f; } }
        public override float CastTime { get { return 0f; } }
        public override float CoolTime { get { return 0f;} }
        public override float ChargeDrain { get { return 0f; } }

        public int SkillLevel { get; set; }

        protected override void ExecuteSkill (MainSceneController controller,Vector3 position)
        {
            PlayerCharacterObject player = controller._field.Player;
            FieldController field = controller._field;
            HealingObject healingObject = new HealingObject();
            healingObject.RemainHealTime = 10f/SkillLevel;
            // The rate is the total divided by the duration. For example, level 2 with MaxHP 100
            // lasts 5 seconds at 10 HP per second, which is 50 HP in all.
            healingObject.HealPerSecond = player.MaxHP * (SkillLevel/4f)/(10f/SkillLevel);

            field.AddCharacter(healingObject);
            controller._soundController.PlayOneshot(SoundId.SKILL_HEAL);
        }
    }
}
