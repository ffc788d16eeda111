/*
 * Spawns swaying enemies at random angles on the distance-10 ring for ten seconds, on the same
 * level-scaled spawn gap as the other timed groups. The group returns true when its time is up.
 */
using Assets.Scripts.Scenes.Main.Enemies;
using Assets.Scripts.Types;

namespace Assets.Scripts.Scenes.Main.EnemyGroups
{
  public class SwayEnemyGroup : AbstractEnemyGroup
  {
    private static readonly string SPRITE_NAME = "kanji360_sprites_8";
    private const int STOP_LEVEL = 20;

    public SwayEnemyGroup()
        : base()
    {
      TotalTime = 0.0f;
      WaitTime = 0.0f;
    }

    private float TotalTime
    {
      set;
      get;
    }

    private float WaitTime
    {
      set;
      get;
    }

    public override bool UpdateFrame(float delta, MainSceneController controller, int currentLevel)
    {
      TotalTime += delta;
      WaitTime += delta;


      // For example, level 15 gives (120 − 90)/60 = 0.5 seconds between spawns.
      var interval = (currentLevel >= STOP_LEVEL) ? 1 / 60f : (120 - (currentLevel * 6)) / 60f;

      if (interval < WaitTime)
      {
        // 敵を追加
        var enemy = controller._charaFactory.CreateEnemy(
            SPRITE_NAME,
            this.CreateStartPosition());
        controller._field.AddCharacter(enemy);
        // Each sway enemy starts turning in the positive direction and makes its first coin toss
        // after five seconds, then another every five seconds.
        controller._field._enemies.Add(
            new SwayEnemy { Character = enemy, DirectionCheckInterval = 5.0f, DirectionCheckRemain = 5.0f, Direction = true });
        WaitTime -= interval;
      }

      // この時間より
      return 10f < TotalTime;
    }

    private FieldVector CreateStartPosition()
    {
      return new FieldVector
      {
        angle = UnityEngine.Random.value * (UnityEngine.Mathf.PI * 2f),
        distance = 10f
      };
    }
  }
}
