/*
 * The piercing shot: for 0.1 charge and with a 0.25-second recast, it creates a bullet at the
 * target position through the controller's character factory, adds it to the field and plays its
 * own shot sound.
 */
using System;
using UnityEngine;
using Assets.Scripts.Scenes.Main;
using Assets.Scripts.Characters;

namespace Assets.Scripts.Skills
{
	public class PierceBulletSkill : AbstractSkill
	{
        public PierceBulletSkill()
        {

        }

        public CharacterFactory Factory;
        public PlayerCharacterObject Owner;

        public override String ICON_SPRITE_NAME { get { return "kanji360_sprites_2"; } }
        public override float RecastTime { get { return 0.25f; } }
        public override float CastTime { get { return 0f; } }
        public override float CoolTime { get { return 0f;} }
        public override float ChargeDrain { get { return 0.1f; } }

        protected override void ExecuteSkill(MainSceneController controller,Vector3 position)
        {
            // Apart from the sprite name and the sound, the creation path is the same as
            // NormalBulletSkill's.
            var target = controller._charaFactory.CreateBullet(ICON_SPRITE_NAME,position);
            controller._field.AddCharacter(target);
            controller._soundController.PlayOneshot(SoundId.SHOT_PIERCE);
        }
    }
}
