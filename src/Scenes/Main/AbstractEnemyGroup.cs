/*
 * Base for groups of enemies that are updated once per game-loop frame against the main scene
 * controller. UpdateFrame returns true once the group may be discarded.
 */
using Assets.Scripts.Characters;
using Assets.Scripts.Scenes.Main.Enemies;
using Assets.Scripts.Types;
using UnityEngine;

namespace Assets.Scripts.Scenes.Main
{
    public abstract class AbstractEnemyGroup
    {
        #region abstract methods

        /// <summary>
        /// ゲームループの更新時に呼ばれます。
        /// </summary>
        /// <param name="delta">経過時間。</param>
        /// <param name="controller">自機に対するコントローラ。</param>
        /// <param name="currentLevel">ゲーム全体の進捗度。</param>
        /// <returns>破棄可能かどうか。</returns>
        public abstract bool UpdateFrame(float delta, MainSceneController controller, int currentLevel);

        #endregion

        #region private properties

        /// <summary>
        /// Because this property is private, subclasses cannot read or set it.
        /// </summary>
        private float WaitTime { get; set; }

        #endregion
    }
}
