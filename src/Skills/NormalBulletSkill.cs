/*
 * The basic shot: for 0.05 charge and with a 0.1-second recast, it asks the controller's character
 * factory for a bullet at the target position, adds the bullet to the field and plays the shot
 * sound.
 */
using System;
using UnityEngine;
using Assets.Scripts.Scenes.Main;
using Assets.Scripts.Characters;

namespace Assets.Scripts.Skills
{
	public class NormalBulletSkill : AbstractSkill
	{
        public CharacterFactory Factory;
        public PlayerCharacterObject Owner;

        public override String ICON_SPRITE_NAME { get { return "kanji360_sprites_1"; } }
        public override float RecastTime { get { return 0.1f; } }
        public override float CastTime { get { return 0f; } }
        public override float CoolTime { get { return 0f;} }
        public override float ChargeDrain { get { return 0.05f; } }



        protected override void ExecuteSkill(MainSceneController controller,Vector3 position)
        {
            // The skill's icon sprite name is what the factory receives for the bullet.
            var target = controller._charaFactory.CreateBullet(ICON_SPRITE_NAME,position);
            controller._field.AddCharacter(target);
            controller._soundController.PlayOneshot(SoundId.SHOT);
        }
    }
}
