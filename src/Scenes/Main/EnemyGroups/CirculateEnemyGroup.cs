/*
 * Spawns eight circulating enemies, one per second of accumulated time, all from the same randomly
 * chosen point at distance 10. Once the eighth is added the group returns true, and the field
 * controller then discards it.
 */
using Assets.Scripts.Scenes.Main.Enemies;
using Assets.Scripts.Types;
using UnityEngine;

namespace Assets.Scripts.Scenes.Main.EnemyGroups
{
  public class CirculateEnemyGroup : AbstractEnemyGroup
  {
    private static readonly string SPRITE_NAME = "kanji360_sprites_6";

    public CirculateEnemyGroup()
        : base()
    {
      this.WaitTime = 0.0f;
      this.AddEnemies = 0;
      this.StartPosition = new FieldVector { angle = 0.0f, distance = 0.0f };
    }

    private float WaitTime
    {
      set;
      get;
    }

    private int AddEnemies
    {
      set;
      get;
    }

    private FieldVector StartPosition
    {
      set;
      get;
    }

    public override bool UpdateFrame(float delta, MainSceneController controller, int currentLevel)
    {
      this.WaitTime += delta;

      if (1.0f < this.WaitTime)
      {
        // A zero distance marks the start point as not yet chosen. The random point is picked on
        // the first spawn and reused for the other seven.
        if (this.StartPosition.distance == 0.0f)
        {
          this.StartPosition = this.CreateStartPosition();
        }

        var enemy = controller._charaFactory.CreateEnemy(
            SPRITE_NAME,
            this.StartPosition);
        controller._field.AddCharacter(enemy);
        controller._field._enemies.Add(new CirculateEnemy { Character = enemy });

        this.AddEnemies += 1;
        if (8 <= this.AddEnemies)
        {
          return true;
        }

        // Subtracting one second instead of resetting keeps the leftover time, so spawns stay one
        // second apart on average.
        this.WaitTime -= 1.0f;
      }

      return false;
    }

    private FieldVector CreateStartPosition()
    {
      return new FieldVector
      {
        angle = UnityEngine.Random.value * (Mathf.PI * 2f),
        distance = 10f
      };
    }
  }
}
