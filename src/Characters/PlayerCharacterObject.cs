/*
 * Holds the player's stats and skill slots. The stat setters clamp their input. Each frame,
 * UpdateFrameImpl ticks every non-null skill and refills charge at RecoverCharge per second.
 * DoSkill lets the scene fire one slot at a given position.
 */
using Assets.Scripts.Scenes.Main;
using Assets.Scripts.Skills;
using UnityEngine;

namespace Assets.Scripts.Characters
{
    public class PlayerCharacterObject : AbstractInFieldObject
    {
        #region Properties

        private float _currentHP;
        private float _maxHP;
        private float _currentCharge;
        private float _recoverCharge;
        private float _specialCharge;

        public AbstractSkill[] Skills;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public PlayerCharacterObject()
        {
            // There are six slots, addressed by the SKILL_* constants. Empty slots stay null and
            // are skipped.
            Skills = new AbstractSkill[6];
        }

        public float CurrentHP
        {
            get
            {
                return _currentHP;
            }
            set
            {
                _currentHP = value;
                // The value is clamped to the range 0 to MaxHP using the MaxHP current at the time
                // of the set, so MaxHP must be set first. While MaxHP is still 0, any value
                // becomes 0.
                _currentHP = (_currentHP < 0) ? 0 : (_maxHP < _currentHP) ? _maxHP : _currentHP;
            }
        }

        public float MaxHP
        {
            get
            {
                return _maxHP;
            }
            set
            {
                _maxHP = value;
            }
        }

        public float CurrentCharge
        {
            get
            {
                return _currentCharge;
            }
            set
            {
                this._currentCharge = value;
                // The value is clamped to the range 0 to 1; for example, 0.8 plus 0.25 × 1 s gives
                // 1 rather than 1.05.
                this._currentCharge = (this._currentCharge < 0) ? 0 : (1 < value) ? 1 : this._currentCharge;
            }
        }

        public float RecoverCharge
        {
            get
            {
                return this._recoverCharge;
            }
            set
            {
                // A negative rate is replaced by 1, not by 0.
                this._recoverCharge = (value < 0) ? 1 : value;
            }
        }

        public float CurrentSpecialChaege
        {
            get
            {
                return this._specialCharge;
            }
            set
            {
                // The value is clamped to the range 0 to MAX_SPECIAL_CHARGE, which is 0 to 400.
                this._specialCharge = (value < 0) ? 0 : ((MAX_SPECIAL_CHARGE < value) ? MAX_SPECIAL_CHARGE : value);
            }
        }

        #endregion

        #region Constants

        public readonly static int SKILL_MAINSHOT = 0;
        public readonly static int SKILL_DEFENCE = 1;
        public readonly static int SKILL_SPECIAL = 2;
        public readonly static int SPECIAL_SLOT_COUNT = 4;
        public readonly static float MAX_SPECIAL_CHARGE = 400;

        #endregion

        #region Static Methods

        public static PlayerCharacterObject Create(GameObject template, Sprite spriteImage)
        {
            var result = new PlayerCharacterObject
            {
                Character = GameObject.Instantiate(template)
            };
            result.IsPlayers = true;
            result.Character.name = "Player";
            result.Character.GetComponent<SpriteRenderer>().sprite = spriteImage;
            return result;
        }

        public void DoSkill(MainSceneController controller, int skillIndex, Vector3 pos)
        {
            // An index at or past the array length does nothing, and so does an empty slot.
            if (skillIndex < Skills.Length && Skills[skillIndex] != null)
            {
                Skills[skillIndex].Execute(controller, pos);
            }
        }

        #endregion

        #region override object methods

        protected override void UpdateFrameImpl(float delta, FieldController controller)
        {
            var sprite = this.Character.GetComponent<SpriteRenderer>();

            // Skills receive the MainSceneController behind the field controller, not the field
            // controller itself.
            foreach (var skill in this.Skills)
            {
                if (skill != null)
                {
                    skill.UpdateFrame(delta, controller.Parent);
                }
            }

            //Charge
            this.CurrentCharge += RecoverCharge * delta;
        }

        #endregion
    }
}
