/*
 * Spawns straight-moving enemies at random angles on the distance-10 ring for ten seconds. The gap
 * between spawns shrinks as the game level rises, and the group returns true once its ten seconds
 * are over.
 */
using Assets.Scripts.Scenes.Main.Enemies;
using Assets.Scripts.Types;

namespace Assets.Scripts.Scenes.Main.EnemyGroups
{
  public class GoStraightEnemyGroup : AbstractEnemyGroup
  {
    private static readonly string SPRITE_NAME = "kanji360_sprites_4";
    private const int STOP_LEVEL = 20;

    public GoStraightEnemyGroup()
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


      // Gap in seconds: level 0 gives 120/60 = 2, level 10 gives 60/60 = 1, level 19 gives 6/60 =
      // 0.1, and from STOP_LEVEL on it is a fixed 1/60.
      var interval = (currentLevel >= STOP_LEVEL) ? 1 / 60f : (120 - (currentLevel * 6)) / 60f;

      // At most one enemy spawns per frame, and any excess WaitTime carries over into later
      // frames.
      if (interval < WaitTime)
      {
        // 敵を追加
        var enemy = controller._charaFactory.CreateEnemy(
            SPRITE_NAME,
            this.CreateStartPosition());
        controller._field.AddCharacter(enemy);
        controller._field._enemies.Add(new GoStraightEnemy { Character = enemy });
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
