/*
 * Identifies each sound effect; SoundController's SOUND_NAMES gives every member a clip path.
 */
namespace Assets.Scripts.Scenes.Main
{
    public enum SoundId
    {
        SHOT, SHOT_PIERCE, ENEMY_DEFEAT, ENEMY_REACH_LINE, LEVELUP, GAUGE_UP, PLAYER_DEFEAT,DAMAGE_CANCEL,SKILL_DEFENCE,SKILL_HEAL,SKILL_SLOW,SKILL_ELIMINATE,SKILL_TOGGLE_BREAK
    }
}
