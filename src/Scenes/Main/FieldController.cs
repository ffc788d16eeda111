/*
 * Owns the objects on the play field and drives one frame of it. First every field object updates.
 * Then a new enemy group is drawn by game level every five seconds, groups spawn enemies into the
 * shared lists, and enemies move with a scalable time step. Last, objects flagged for removal are
 * destroyed and dropped. Groups and enemies signal that they are finished by returning true from
 * UpdateFrame. Damage is also resolved here: only the player can be hurt, and an active defence
 * skill cancels bullet damage.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Scenes.Main.EnemyGroups;
using Assets.Scripts.Characters;
using UnityEngine;

namespace Assets.Scripts.Scenes.Main
{
  public class FieldController
  {
    /// <summary>
    /// Seconds between new enemy groups. The counter starts at this value, so the first group is
    /// added on the first frame with a positive delta.
    /// </summary>
    private static readonly float DEFAULT_INTERVAL_ENEMYGROUP = 5.0f;

    public MainSceneController Parent;
    public ILogger Logger;
    public Vector3 FieldSize;

    private List<AbstractInFieldObject> _onFieldObjects;
    private PlayerCharacterObject _playerObject;
    private List<AbstractEnemyGroup> _enemyGroups;
    public List<Enemies.AbstractEnemy> _enemies;
    private float _remainUntilEnemyGroup;
    /// <summary>
    /// Scales only the delta passed to enemy behaviours. A value of 0.5 halves their movement and
    /// timers, while field objects and groups keep running at full speed.
    /// </summary>
    public float EnemyTimescale;

    public FieldController()
        : base()
    {
      this._onFieldObjects = new List<AbstractInFieldObject>();
      this._enemies = new List<Enemies.AbstractEnemy>();
      this._enemyGroups = new List<AbstractEnemyGroup>();
      this.EnemyTimescale = 1.0f;

      this._remainUntilEnemyGroup = DEFAULT_INTERVAL_ENEMYGROUP;
    }

    public List<AbstractInFieldObject> FieldObjects
    {
      get { return _onFieldObjects; }
    }

    public PlayerCharacterObject Player
    {
      set
      {
        // Null unregisters the current player from the field objects.
        if (value == null)
        {
          _onFieldObjects.Remove(_playerObject);
          _playerObject = null;
        }
        else
        {
          _playerObject = value;
          _onFieldObjects.Add(_playerObject);
        }
      }
      get { return _playerObject; }
    }

    public void UpdateFrame(float delta)
    {
      _remainUntilEnemyGroup += delta;

      // インスタンスの更新処理
      foreach (AbstractInFieldObject obj in _onFieldObjects)
      {
        obj.UpdateFrame(delta, this);
      }

      // Subtracting the interval keeps the leftover time, so the five-second rhythm does not
      // drift.
      if (DEFAULT_INTERVAL_ENEMYGROUP < _remainUntilEnemyGroup)
      {
        _enemyGroups.Add(SelectEnemyGroup());
        _remainUntilEnemyGroup -= DEFAULT_INTERVAL_ENEMYGROUP;
      }

      {
        var count = _enemyGroups.Count;
        // Iterating from the end lets finished entries be removed by index without skipping the
        // next one.
        for (int i = count - 1; 0 <= i; i--)
        {
          if (_enemyGroups[i].UpdateFrame(delta, Parent, Parent.CurrentGameLevel)) { _enemyGroups.RemoveAt(i); }
        }

        count = _enemies.Count;
        for (int i = count - 1; 0 <= i; i--)
        {
          if (_enemies[i].UpdateFrame(delta * this.EnemyTimescale, this, Parent.CurrentGameLevel))
          {
            _enemies.RemoveAt(i);
          }
        }

        // 撤去依頼の出ているやつを削除
        // 先にオブジェクト本体のdestroyを行わないとmonobehaiviorが死んでしまう
        // destroyは遅延処理ではあるが
        foreach (var it in _onFieldObjects.Where(x => x.RemoveRequest))
        {
          GameObject.Destroy(it.Character);
        }
        _onFieldObjects.RemoveAll(x => x.RemoveRequest);
      }
    }

    public void AddCharacter(AbstractInFieldObject o)
    {
      _onFieldObjects.Add(o);
    }

    public bool InField(Vector3 pos)
    {
      // Returns true when pos lies beyond FieldSize on either axis, comparing absolute coordinates
      // measured from the origin.
      if (FieldSize.x < Mathf.Abs(pos.x) ||
        FieldSize.y < Mathf.Abs(pos.y))
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Collects enemy objects strictly closer than distance, using straight-line distance after
    /// both field positions are converted to Vector3. The result list is built eagerly, not lazily.
    /// </summary>
    public IEnumerable<EnemyCharacterObject> FindEnemies(
        Types.FieldVector position, float distance)
    {
      var pos = position.ToVector3(Vector3.zero);

      var result = new List<EnemyCharacterObject>();
      foreach (var it in _onFieldObjects)
      {
        var eco = it as EnemyCharacterObject;
        if (eco == null) { continue; }

        var checkPos = eco.Position.ToVector3(Vector3.zero);
        var len = Vector3.Distance(pos, checkPos);
        if (len < distance)
        {
          result.Add(eco);
        }
      }

      return result;
    }

    private AbstractEnemyGroup SelectEnemyGroup()
    {
      // Level bands: below 5 gives only straight groups; 5 to 9 gives straight or circulate; 10 to
      // 14 gives sway or circulate; 15 and above gives a one-in-four chance of each of the four
      // kinds.
      var level = Parent.CurrentGameLevel;

      // 進行度から抽選する
      // 現段階では敵だけ
      if (level < 5)
      {
        return new GoStraightEnemyGroup();
      }
      else if (level < 10)
      {
        // Random.value times 2 exceeds 1 only when the value is above 0.5, which gives an even
        // split.
        if (1.0f < UnityEngine.Random.value * 2.0f)
        {
          return new GoStraightEnemyGroup();
        }
        else
        {
          return new CirculateEnemyGroup();
        }
      }
      else if (level < 15)
      {
        if (1.0f < UnityEngine.Random.value * 2.0f)
        {
          return new SwayEnemyGroup();
        }
        else
        {
          return new CirculateEnemyGroup();
        }
      }


      var rand = UnityEngine.Random.value * 4.0f;
      if (rand < 1.0f)
      {
        return new GoStraightEnemyGroup();
      }
      else if (rand < 2.0f)
      {
        return new CirculateEnemyGroup();
      }
      else if (rand < 3.0f)
      {
        return new SnipeEnemyGroup();
      }
      else
      {
        return new SwayEnemyGroup();
      }
    }

    public float Damage(AbstractInFieldObject source, AbstractInFieldObject target, float damage)
    {
      // ダメージは全部特殊効果で受けるし、
      // ダメージを受けるのはプレイヤーだけ
      var player = target as PlayerCharacterObject;
      if (player == null) { return 0.0f; }

      // 防御が発動中は、ダメージを受け取らない
      if (0 < FieldObjects.Where(x => x.GetType().Equals(typeof(Skills.DefenceSkillObject))).Count() &&
          source is BulletCharacterObject)
      {
        damage = 0.0f;
      }

      // Zero or negative damage, including a cancelled hit, plays the cancel sound and leaves HP
      // unchanged. The returned value lets callers tell a landed hit from a blocked one.
      if (0.0f < damage)
      {
        player.CurrentHP -= damage;
      }
      else
      {
        Parent._soundController.PlayOneshot(SoundId.DAMAGE_CANCEL);
      }

      return damage;
    }

  }
}
