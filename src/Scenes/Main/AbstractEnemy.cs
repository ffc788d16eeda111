/*
 * Base for enemy behaviours. A subclass moves the EnemyCharacterObject held in Character from its
 * UpdateFrame and returns true once the enemy may be discarded.
 */
using Assets.Scripts.Characters;
using Assets.Scripts.Types;
using UnityEngine;

namespace Assets.Scripts.Scenes.Main.Enemies
{
    public abstract class AbstractEnemy
    {
        public EnemyCharacterObject Character;

        /// <summary>
        /// ゲームループの更新時に呼ばれます。
        /// </summary>
        /// <param name="delta">経過時間。</param>
        /// <param name="controller">自機に対するコントローラ。</param>
        /// <param name="currentLevel">ゲーム全体の進捗度。</param>
        /// <returns>破棄可能かどうか。</returns>
        public abstract bool UpdateFrame(float delta, FieldController controller, int currentLevel);
    }
}
