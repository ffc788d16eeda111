/*
 * Creates every kind of in-field object from the prefabs and sprites loaded by Init, so Init must
 * run before any create method. Sprites come from one sprite sheet and are chosen by name. Bullets
 * are picked by that same sprite name, and labels are placed on the UI canvas.
 */
using System.Linq;
using UnityEngine;
using Assets.Scripts.Characters;
using Assets.Scripts.Scenes.Main.Enemies;
using Assets.Scripts.Types;

namespace Assets.Scripts.Scenes.Main
{
    /// <summary>
    /// ゲーム内オブジェクト生成を司るクラス。
    /// </summary>
    public class CharacterFactory
    {
        #region public logic parameter

        public ILogger Logger;

        #endregion

        #region logic parameter 

        private Sprite[] _spriteImages;
        private GameObject _playerObject;
        private GameObject _characterObject;
        private GameObject _bulleltObject;
        private GameObject _enemyObject;
        private GameObject _scoreIndicatorLabelObject;

        #endregion

        #region Public methods

        public CharacterFactory Init()
        {
            this._playerObject = Resources.Load("Sprites/PlayerCharaPrefab") as GameObject;
            // The player template and the generic character template load the same prefab.
            this._characterObject = Resources.Load("Sprites/PlayerCharaPrefab") as GameObject;
            this._bulleltObject = Resources.Load("Sprites/BulletPrefab") as GameObject;
            this._enemyObject = Resources.Load("Sprites/EnemyCharaPrefab") as GameObject;
            this._scoreIndicatorLabelObject = Resources.Load("Sprites/ScoreIndicateLabel") as GameObject;

            // Loads all sprites sliced from the one sheet; GetSpriteImage searches this array by
            // name.
            this._spriteImages = Resources.LoadAll<Sprite>("Textures/kanji360_sprites");

            return this;
        }

        public PlayerCharacterObject CreatePlayerCharacter()
        {
            var result = PlayerCharacterObject.Create(this._playerObject, GetSpriteImage("kanji360_sprites_0"));
            // MaxHP is set before CurrentHP because the HP setter clamps to the MaxHP current at
            // that moment.
            result.MaxHP = 100;
            result.CurrentHP = 100;
            result.RecoverCharge = 0.25f;
            result.CurrentCharge = 1;
            result.Position = new FieldVector
            {
                angle = 0.0f,
                distance = 0
            };

            return result;
        }

        public EnemyCharacterObject CreateEnemy(string spriteName, FieldVector position)
        {
            var result = EnemyCharacterObject.Create(_enemyObject, GetSpriteImage(spriteName), position);

            return result;
        }

        public AbstractInFieldObject CreateBullet(string characterId, Vector3 position)
        {
            // Only the angle toward the target point is kept; the bullet starts at distance 0 and
            // travels along that angle.
            var from = FieldVector.ToField(Vector3.zero, position);
            var result = CreateBullet(characterId);
            if (result != null)
            {
                result.Position = new FieldVector
                {
                    distance = 0,
                    angle = from.angle
                };
                // LookAt is set to match Position and IsPlayers is set to true. SnipeEnemy
                // overwrites Position and IsPlayers afterwards for its enemy bullets.
                result.LookAt = result.Position;
                result.IsPlayers = true;
            }

            return result;
        }

        /// <summary>
        /// Maps a sprite name to a bullet type: sprite 1 gives a normal bullet, sprite 2 a piercing
        /// one, and any other name returns null.
        /// </summary>
        private AbstractInFieldObject CreateBullet(string characterID)
        {
            switch (characterID)
            {
                case "kanji360_sprites_1":
                    return BulletCharacterObject.Create(this._bulleltObject, GetSpriteImage(characterID));
                case "kanji360_sprites_2":
                    return PierceBulletCharacterObject.Create(_bulleltObject, GetSpriteImage(characterID));
                default:
                    return null;
            }
        }

        public AbstractInFieldObject CreateLabel(string labelString, Vector3 screenPosition)
        {
            // Labels are shown for 3 seconds.
            var result = LabelObject.Create(this._scoreIndicatorLabelObject, 3, labelString);
            result.ScreenPosition = screenPosition;
            result.IsPlayers = true;
            return result;
        }

        public AbstractInFieldObject CreateLabel(string labelString, FieldVector fv)
        {
            return CreateLabel(labelString, fv.ToVector3(Vector3.zero));
        }

        public Sprite GetSpriteImage(string spriteID)
        {
            // First throws InvalidOperationException when no sprite has the given name.
            return _spriteImages.Where(x => x.name.Equals(spriteID)).First();
        }

        #endregion

    }
}
