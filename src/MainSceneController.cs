/*
 * Runs one play session of the main scene: each frame it advances time and survival score, ticks
 * the combo timer, steps the field, turns mouse and key input into skill use, and refreshes the
 * HUD, until the player's HP reaches zero. Start must run first, because it builds the field,
 * input, sound and character-factory helpers and the player, then lays out the HUD and hides the
 * game-over widgets. DefeatEnemy is public so other code can report kills; it raises combo, score,
 * special charge and level, and queues a floating score label that Update spawns after the field
 * step. At game over the score is merged into a top-ten file and the ranking is shown, with a
 * button back to the title scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Assets.Scripts.Characters;
using Assets.Scripts.Scenes.Main;
using Assets.Scripts.Skills;
using Assets.Scripts.Types;

public class MainSceneController : MonoBehaviour
{
	/// <summary>
	/// Timestamp layout for the high-score file; LoadHighscore reads it back with DateTime.Parse,
	/// so any new layout must still parse under the current culture.
	/// </summary>
	private static readonly string FORMAT_HISCORE_DATETIME = "yyyy/MM/dd HH:mm:ss";
	
	// プロパティ
	public Assets.Scripts.Scenes.Main.FieldController _field { get; private set; }
	public Assets.Scripts.Scenes.Main.InputController _inputController { get; private set; }
	public ILogger Logger;
	public Camera MainCamera;
	public GameObject LifeGaugeObject;
	public GameObject ChargeGaugeObject;
	public GameObject DefenceButton;
	public List<GameObject> SkillButtonList;
	public GameObject MyBaseObject;
	public GameObject GameTimeLabelObject;
	public GameObject ScoreLabelObject;
	public GameObject CurrentLevelLabelObject;
	public GameObject ComboLabelObject;
	public GameObject ComboRemainLabelObject;
	public GameObject SpecialChargeLabelObject;
	public GameObject YouDiedLabelObject;
    public GameObject RankingLabelObject;
    public GameObject GotoTitleButtonObject;
    public GameObject FadePanelObject;
	/// <summary>
	/// World position of the top-right screen corner, used as the field size; the HUD code treats
	/// its x and y as centre-to-edge distances, placing bottom items at -y.
	/// </summary>
	public Vector3 ScreenSizeRect { get; private set; }
	private ulong Score { get; set; }
	private float GameTime { get; set; }
	private int Combo { get; set; }
	/// <summary>
	/// Seconds left before Combo resets; zero means no combo window is running.
	/// </summary>
	private float RemainComboTime { get; set; }
	public int CurrentGameLevel { get; set; }
	/// <summary>
	/// Kills counted within the current level only; level N needs N*10 of them.
	/// </summary>
	public int DefeatCount { get; set; }
	public bool GameFinished { get; set; }
    /// <summary>
    /// Alpha of the red game-over overlay, raised in Update until it reaches 0.75.
    /// </summary>
    private float fadePanelAlpha;
	public Assets.Scripts.Scenes.Main.SoundController _soundController { get; private set; }

	public MainSceneController()
	{
		Logger = new Logger(Debug.unityLogger);
	}

	/// <summary>
	/// シーン開始時に呼ばれるメソッド
	/// </summary>
	void Start()
	{
		GameFinished = false;
		// Screen pixel size converted to world coordinates; the FieldController and all
		// world-space HUD layout derive from this value.
		ScreenSizeRect = MainCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
		_field = new FieldController()
		{
			Logger = Logger,
			FieldSize = ScreenSizeRect,
			Parent = this
		};
		// Only keys listed here are reported by the keyboard input, so CheckUseSkill and the K
		// check below see nothing for a key that is missing from this list.
		_inputController = new InputController()
		{
			ScreenCamera = MainCamera,
			ScanKeys = new KeyCode[] {
				KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4,
				KeyCode.Keypad1, KeyCode.Keypad2, KeyCode.Keypad3, KeyCode.Keypad4,
				KeyCode.Alpha0, KeyCode.Keypad0, KeyCode.K
			}
		};
		_soundController = new SoundController(this);

		// キャラクタファクトリーの登録
		_charaFactory = new CharacterFactory()
		{
			Logger = Logger
		}.Init();
		
		// The player must exist before SetHUD, because CreateSkillButtons reads its skills to pick
		// button icons; the factory above must exist before InitPlayer.
		_field.Player = InitPlayer();

		// 初期化
		MyBaseObject.transform.localScale = new Vector3(2.0f, 0.1f, 2.0f);
		Score = 0;
		Combo = 0;
		GameTime = 0f;
		RemainComboTime = 0f;
		CurrentGameLevel = 1;
		DefeatCount = 0;
		
		SetHUD();
		SetGameOverScreen();
		_soundController.PlayBGM();
	}
	/// <summary>
	/// フレームの呼び出し
	/// </summary>
	void Update()
	{
		float dt = Time.deltaTime;

		// After game over, a frame only fades the overlay: at 0.15 per second it reaches 0.75 in
		// about five seconds, and nothing else updates.
		if(GameFinished)
        {
            if(fadePanelAlpha < 0.75f)
            {
                fadePanelAlpha += 0.15f * dt;
                var imgComp = FadePanelObject.GetComponent<UnityEngine.UI.Image>();
                imgComp.color = new Color(1f, 0f, 0f, fadePanelAlpha);
            }
			return;
		}

		GameTime += dt;
		// Survival score: a 0.016 s frame adds 16 points, and the cast drops the fraction on every
		// frame.
		Score += (ulong)(dt * 1000);
		if (RemainComboTime > 0f)
		{
			RemainComboTime -= dt;
			// Once the countdown hits zero or below, the combo and its timer both reset.
			if (RemainComboTime <= 0f)
			{
				Combo = 0;
				RemainComboTime = 0f;
			}
		}

		// Cleared before the field step, so AddFieldLabel below spawns only the labels that
		// DefeatEnemy queued during this frame.
		_labelQueue.Clear();
		_field.UpdateFrame(dt);
		
		// One mouse state per frame: a tap tests the HUD buttons, a hold fires the main shot
		// toward the pointer.
		var MouseInput = _inputController.GetMouseInput();
		switch (MouseInput.Result)
		{
			case InputResult.TAPPED:
				OnDown(MouseInput.WorldPos);
				break;
			case InputResult.PRESS:
				OnHold(MouseInput.WorldPos);
				break;
			case InputResult.RELEASED:
				OnUp(MouseInput.WorldPos);
				break;
		}
		var KeyInput = _inputController.GetKeyboardInput();
		CheckUseSkill(KeyInput);
		foreach(var k in KeyInput)
		{
			// Tapping K sets the player's HP to zero, which ends the game at the check below in
			// this same frame.
			if (k.K == KeyCode.K && k.Result == InputResult.TAPPED)
			{
				_field.Player.CurrentHP = 0;
			}
		}

		AddFieldLabel();
		UpdateHUD();
		EnableSkillButtons(dt);

		// ゲームオーバーの処理
		if (_field.Player.CurrentHP == 0)
		{
			_soundController.PlayOneshot(SoundId.PLAYER_DEFEAT);
			GameFinished = true;
			ShowGameoverScreen();
		}
	}

	/// <summary>
	/// Row i of SpecialListCodes maps to special slot i (1 or Keypad1 to slot 0, up to 4 to slot
	/// 3). If both keys of a row are tapped in one frame, UseSkill runs twice, and the second call
	/// is still limited by charge and recast.
	/// </summary>
	private void CheckUseSkill(KeyboardInputStruct[] kInput)
	{
		UnityEngine.KeyCode[][] SpecialListCodes = {
			new KeyCode[] { KeyCode.Alpha1 , KeyCode.Keypad1  },
			new KeyCode[] { KeyCode.Alpha2 , KeyCode.Keypad2  },
			new KeyCode[] { KeyCode.Alpha3 , KeyCode.Keypad3  },
			new KeyCode[] { KeyCode.Alpha4 , KeyCode.Keypad4  },
		};
		UnityEngine.KeyCode[][] DefenceCodes = {
			new KeyCode[] { KeyCode.Alpha0, KeyCode.Keypad0 },
		};
		for (int i = 0; i < SpecialListCodes.Length; i++)
		{
			foreach (var k in SpecialListCodes[i])
			{
				foreach (var kInputData in kInput)
				{
					if (kInputData.K == k && kInputData.Result == InputResult.TAPPED)
					{
						UseSkill(i);
					}
				}
			}
		}
		for(int i = 0; i < DefenceCodes.Length; i++)
		{
			foreach (var k in DefenceCodes[i])
			{
				foreach (var kInputData in kInput)
				{
					if (kInputData.K == k && kInputData.Result == InputResult.TAPPED)
					{
						UseDefenceSkill();
					}
				}
			}
		}
	}
	/// <summary>
	/// Only a null check gates the defence skill; no charge is spent and no recast is tested here.
	/// </summary>
	private void UseDefenceSkill()
	{
		var PCharacter = _field.Player;
		var DefenceSkill = PCharacter.Skills[PlayerCharacterObject.SKILL_DEFENCE];
		if(DefenceSkill != null)
		{
			PCharacter.DoSkill(this, PlayerCharacterObject.SKILL_DEFENCE, Vector3.zero);
		}
	}
	/// <summary>
	/// Slot i costs (i+1)*100 special charge and needs zero recast time: slot 2 needs 300, so 350
	/// charge leaves 50. When it can't be used, a one-shot sound plays and nothing is spent.
	/// </summary>
	private void UseSkill(int skillIndex)
	{
		var PCharacter = _field.Player;
		var SkillObj = PCharacter.Skills[PlayerCharacterObject.SKILL_SPECIAL + skillIndex];
		if(SkillObj != null)
		{
			if ((skillIndex + 1) * 100 <= PCharacter.CurrentSpecialChaege && SkillObj.RemainRecastTime == 0)
			{
				PCharacter.CurrentSpecialChaege -= (skillIndex + 1) * 100;
				PCharacter.DoSkill(this, PlayerCharacterObject.SKILL_SPECIAL + skillIndex, Vector3.zero);
			}
			else
			{
				_soundController.PlayOneshot(SoundId.ENEMY_DEFEAT);
			}
		}
	}

	/// <summary>
	/// 押された時の処理
	/// </summary>
	private bool OnDown(Vector3 mousePosition)
	{
		// Hit test is a box reaching 1 world unit each way from a button's position; the defence
		// button is tested first and the first hit wins. Returns true when a button took the tap.
		var tmpTrans = DefenceButton;
		if (Mathf.Abs(mousePosition.x - tmpTrans.transform.position.x) < 1 &&
			Mathf.Abs(mousePosition.y - tmpTrans.transform.position.y) < 1)
		{
			UseDefenceSkill();
			return true;
		}
		// Button i maps to special slot i, the same slot as key i+1.
		for (int i = 0; i < SkillButtonList.Count; i++)
		{
			tmpTrans = SkillButtonList[i];
			if (Mathf.Abs(mousePosition.x - tmpTrans.transform.position.x) < 1 &&
				Mathf.Abs(mousePosition.y - tmpTrans.transform.position.y) < 1)
			{
				UseSkill(i);
				return true;
			}
		}

		return false;
	}
	
	/// <summary>
	/// Every held frame requests the main shot at the pointer and turns the player toward it, with
	/// the facing taken from the world origin to the pointer.
	/// </summary>
	private void OnHold(Vector3 mousePosition)
	{
		var PCharacter = _field.Player;
		PCharacter.DoSkill(this, PlayerCharacterObject.SKILL_MAINSHOT, mousePosition);
		PCharacter.LookAt = FieldVector.ToField(Vector3.zero, mousePosition);
	}

	private void OnUp(Vector3 mousePosition)
	{
	}

	// Titleシーンへ遷移
    public void OnGotoTitleButton()
    {
        GotoTitleScene();
    }
	// ************************************************
	// private functions
	// ************************************************

	public CharacterFactory _charaFactory { get; private set; }
	/// <summary>
	/// With a start parameter set, each skill is a new instance of the configured skill's runtime
	/// type made through its parameterless constructor, so the player never shares skill objects
	/// with the parameter. Special slot i gets SkillLevel i+1, matching its (i+1)*100 charge cost.
	/// With no parameter, slot 0 heals at level 1 and slot 1 slows at level 2.
	/// </summary>
	private Assets.Scripts.Characters.PlayerCharacterObject InitPlayer()
    {
		var player = _charaFactory.CreatePlayerCharacter();

		var startupParam = MainSceneStartParameter.Instance;
		if(startupParam != null)
		{
			player.Skills[PlayerCharacterObject.SKILL_MAINSHOT] = Activator.CreateInstance(startupParam.StartupSkills[PlayerCharacterObject.SKILL_MAINSHOT].GetType()) as AbstractSkill;
			player.Skills[PlayerCharacterObject.SKILL_DEFENCE] = Activator.CreateInstance(startupParam.StartupSkills[PlayerCharacterObject.SKILL_DEFENCE].GetType()) as AbstractSkill;
			for (int i = 0; i < Assets.Scripts.Characters.PlayerCharacterObject.SPECIAL_SLOT_COUNT; i++)
			{
				if (startupParam.StartupSkills[PlayerCharacterObject.SKILL_SPECIAL + i] != null)
				{
					var newSkill = Activator.CreateInstance(startupParam.StartupSkills[PlayerCharacterObject.SKILL_SPECIAL + i].GetType()) as AbstractSkill;
					(newSkill as ISpecialSkill).SkillLevel = i + 1;
					player.Skills[PlayerCharacterObject.SKILL_SPECIAL + i] = newSkill;
				}
			}
		}
		else
		{
			player.Skills[PlayerCharacterObject.SKILL_SPECIAL] = new HealingSKill() { SkillLevel = 1 };
			player.Skills[PlayerCharacterObject.SKILL_SPECIAL + 1] = new SlowdownSkill() { SkillLevel = 2 };
		}

		return player;
	}

	// HUDの初期化
	private void SetHUD()
	{
		// Text labels are placed in screen pixels from Screen.width and Screen.height; gauges and
		// buttons are placed in world units from the field size.
		var fieldSize = _field.FieldSize;

		var objSizeDelta = ScoreLabelObject.GetComponent<RectTransform>().sizeDelta;
		ScoreLabelObject.transform.position = new Vector3(Screen.width / 2f, Screen.height - (objSizeDelta.y * 0.5f), -1);
		UpdateLabel(ScoreLabelObject, string.Format("{0}", Score));

		objSizeDelta = CurrentLevelLabelObject.GetComponent<RectTransform>().sizeDelta;
		CurrentLevelLabelObject.transform.position = new Vector3(objSizeDelta.x / 2, Screen.height - objSizeDelta.y * 1, -1);
		UpdateLabel(CurrentLevelLabelObject, string.Format("Lv. {0} ({1} remain.)", CurrentGameLevel, CurrentGameLevel * 10 - DefeatCount));

		SpecialChargeLabelObject.SetActive(false);

		objSizeDelta = GameTimeLabelObject.GetComponent<RectTransform>().sizeDelta;
		GameTimeLabelObject.transform.position = new Vector3(Screen.width - objSizeDelta.x / 2, Screen.height - objSizeDelta.y * 1, -1);
		UpdateLabel(GameTimeLabelObject, string.Format("{0:0.00}", GameTime));

		var comboRemainBoxSize = ComboRemainLabelObject.GetComponent<RectTransform>().sizeDelta;
		ComboRemainLabelObject.transform.position = new Vector3(Screen.width - comboRemainBoxSize.x / 2, Screen.height - comboRemainBoxSize.y * 2, -1);
		UpdateLabel(ComboRemainLabelObject, string.Empty);

		var comboLableBoxSize = ComboLabelObject.GetComponent<RectTransform>().sizeDelta;
		// The combo label sits just left of the combo-remain box, on the second row down from the
		// top.
		ComboLabelObject.transform.position = new Vector3(Screen.width - comboRemainBoxSize.x - comboLableBoxSize.x / 2, Screen.height - comboLableBoxSize.y * 2, -1);
		UpdateLabel(ComboLabelObject, string.Empty);

		objSizeDelta = LifeGaugeObject.transform.localScale;
		// The life gauge sits on the bottom edge, and the charge gauge sits one gauge height above
		// it.
		LifeGaugeObject.transform.position = new Vector3(0, -fieldSize.y + (objSizeDelta.y * 0.5f), -1);
		UpdateGauge(LifeGaugeObject, 1.0f);

		objSizeDelta = ChargeGaugeObject.transform.localScale;
		ChargeGaugeObject.transform.position = new Vector3(0, -fieldSize.y + (objSizeDelta.y * 1.5f), -1);

		CreateSkillButtons();

		UpdateGauge(ChargeGaugeObject, 1.0f);
	}
	/// <summary>
	/// Runs during Start to position the game-over widgets and wire the title button, then hides
	/// all three until ShowGameoverScreen.
	/// </summary>
	private void SetGameOverScreen()
	{
		var txtYouDied = YouDiedLabelObject.GetComponent<UnityEngine.UI.Text>();
		txtYouDied.transform.position = new Vector3(Screen.width / 2f, Screen.height * 0.875f, -1);
		var txtRanking = RankingLabelObject.GetComponent<UnityEngine.UI.Text>();
		var rtRanking = txtRanking.GetComponent<RectTransform>();
		txtRanking.transform.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.7f - rtRanking.sizeDelta.y * 0.5f, -1);
		var btnGotoTitle = GotoTitleButtonObject.GetComponent<UnityEngine.UI.Button>();
		btnGotoTitle.transform.position = new Vector3(Screen.width / 2f, Screen.height * 0.125f, -1);
		GotoTitleButtonObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(OnGotoTitleButton);

		YouDiedLabelObject.SetActive(false);
		RankingLabelObject.SetActive(false);
		GotoTitleButtonObject.SetActive(false);
	}
	private void ShowGameoverScreen(){
		// Shown before the score file is read, so that a line that fails to parse there still
		// leaves the way back to the title.
		YouDiedLabelObject.SetActive(true);
		RankingLabelObject.SetActive(true);
		GotoTitleButtonObject.SetActive(true);
		// The rank is the first entry whose score equals this run's. OrderByDescending is stable
		// and older entries come first, so a tie with a stored score reports that older entry's
		// place.
		var sortedList = SaveHighscore(DateTime.Now, Score, GameTime);
		var currentScoreIndex = sortedList.Select((item,index) => 
			new { Index = index, Value = item }).Where(x=> x.Value.Score == Score).Select(x=>x.Index);
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < 10; i++)
		{
			if (sortedList.Count <= i)
			{
				break;
			}
			string aliveTimeString;
			// Times of 60 s or more split into minutes and seconds: 125.5 becomes "   2m 5.50s",
			// with the minutes padded to width 4.
			if(60 <= sortedList[i].AliveTime)
			{
				aliveTimeString = string.Format("{0,4}m {1:0.00}s", (int)(sortedList[i].AliveTime / 60), sortedList[i].AliveTime % 60);
            }
			else
			{
				aliveTimeString = string.Format("{0:0.00}s", sortedList[i].AliveTime % 60);
			}
			sb.Append(string.Format("{0,2} {1:#,0} {2} {3:yyyy/MM/dd HH:mm}", (i + 1), sortedList[i].Score, aliveTimeString, sortedList[i].ScoreDateTime));
			sb.Append(Environment.NewLine);
		}
		// Empty when this run fell out of the saved top ten.
		if(0 < currentScoreIndex.Count())
		{
			sb.Append(string.Format("Your rank is {0} !", currentScoreIndex.ElementAt(0) + 1)).Append(Environment.NewLine);
        }
        else
		{
			sb.Append("You are out of rank!").Append(Environment.NewLine);
        }

		var txtRanking = RankingLabelObject.GetComponent<UnityEngine.UI.Text>();
		txtRanking.text = sb.ToString();
	}


	// HUD表示を更新
	private void UpdateHUD()
	{
		UpdateLabel(GameTimeLabelObject, string.Format("{0:0.00}", GameTime));
		UpdateLabel(ScoreLabelObject, string.Format("{0:#,0}", Score));
		UpdateLabel(CurrentLevelLabelObject, string.Format("Lv. {0} (残 {1})", CurrentGameLevel, CurrentGameLevel * 10 - DefeatCount));
		UpdateLabel(SpecialChargeLabelObject, string.Format("{0:#,0.0}", _field.Player.CurrentSpecialChaege));
		UpdateLabel(ComboLabelObject, 0 >= Combo ? string.Empty : String.Format("{0} Combo.",Combo));
		UpdateLabel(ComboRemainLabelObject, 0 < RemainComboTime ? string.Format("{0:0.00} sec.", RemainComboTime) : string.Empty );

		// The life fill is HP over max HP, while the charge value is used as the fill fraction
		// just as it is.
		UpdateGauge(LifeGaugeObject, _field.Player.CurrentHP / _field.Player.MaxHP);
		UpdateGauge(ChargeGaugeObject, _field.Player.CurrentCharge);
	}

	private void CreateSkillButtons()
	{
		var fieldSize = _field.FieldSize;
		// Button spacing s is the field width over SPECIAL_SLOT_COUNT + 2. Button i sits at x =
		// s*(2i-3), which gives -3s, -s, s and 3s for four buttons. The defence button goes in the
		// bottom-left corner.
		float xShiftSkillButtonWidth = fieldSize.x / (Assets.Scripts.Characters.PlayerCharacterObject.SPECIAL_SLOT_COUNT + 2);
		var skills = _field.Player.Skills;

		var spriteRend = DefenceButton.GetComponent<SpriteRenderer>();
		spriteRend.sprite = _charaFactory.GetSpriteImage(skills[PlayerCharacterObject.SKILL_DEFENCE].ICON_SPRITE_NAME);
		var size = DefenceButton.transform.localScale;
		DefenceButton.transform.position = new Vector3(-fieldSize.x + (size.x * 0.5f), -fieldSize.y + (size.y * 0.5f), -1.5f);
		for (int i = 0; i < SkillButtonList.Count; i++)
		{
			var skill = skills[PlayerCharacterObject.SKILL_SPECIAL + i];
			if (skill != null)
			{
				var obj = SkillButtonList[i];
				var imageSprite = _charaFactory.GetSpriteImage(skill.ICON_SPRITE_NAME);
				spriteRend = obj.GetComponent<SpriteRenderer>();
				spriteRend.sprite = imageSprite;
				size = obj.transform.localScale;
				obj.transform.position = new Vector3(xShiftSkillButtonWidth * (i * 2 - 3), -fieldSize.y + (size.y * 0.5f), -1.5f);
			}
		}

		// A zero delta sets the first tint and rotation without spinning anything.
		EnableSkillButtons(0);
	}
	/// <summary>
	/// The defence button spins at 1800 degrees per second while a field object's exact type is
	/// DefenceSkillObject, so subclasses don't count. Special buttons are white when affordable and
	/// ready, grey otherwise, and spin at 360 times the remaining recast degrees per second,
	/// slowing as the recast runs out.
	/// </summary>
	private void EnableSkillButtons(float delta)
	{
		var objs = _field.FieldObjects;
		if (objs.Exists(x => x.GetType().Equals(typeof(Assets.Scripts.Skills.DefenceSkillObject))))
		{
			DefenceButton.transform.Rotate(new Vector3(0, 0, 360 * 5 * delta));
		}
		else
		{
			DefenceButton.transform.rotation = Quaternion.identity;
		}


		var skills = _field.Player.Skills;
		for (int i = 0; i < SkillButtonList.Count; i++)
		{
			var skill = skills[PlayerCharacterObject.SKILL_SPECIAL + i];
			if (skill != null)
			{
				var obj = SkillButtonList[i];
				var spriteRend = obj.GetComponent<SpriteRenderer>();
				bool enableSkillButton = (i + 1) * 100 <= _field.Player.CurrentSpecialChaege && skill.RemainRecastTime == 0;
				spriteRend.color = enableSkillButton ? Color.white : Color.gray;
				if (0 < skill.RemainRecastTime)
				{
					float AngularSpeed = 360 * skill.RemainRecastTime * delta;
					obj.transform.Rotate(new Vector3(0, 0, AngularSpeed));
				}
				else
				{
					obj.transform.rotation = Quaternion.identity;
				}
			}
		}
	}
	
	private void UpdateLabel(GameObject o, string str)
	{
		var txt = o.GetComponent<UnityEngine.UI.Text>();
		txt.text = str;
	}

	private void UpdateGauge(GameObject gauge, float currentValue)
	{
		var fieldSize = _field.FieldSize;
		var pos = gauge.transform.position;
		// Width scale is the field width times 4 times the fraction, and x shifts left by the
		// field width times (1 - fraction): at 1.0 the x is 0, at 0.5 it is half the field width
		// to the left.
		gauge.transform.localScale = new Vector3(fieldSize.x * 4 * currentValue, 1);
		gauge.transform.position = new Vector3(-(fieldSize.x * (1f - currentValue)), pos.y, -1);
	}

	public void RemoveCharacter(AbstractInFieldObject o)
	{
		UnityEngine.GameObject.Destroy(o.Character);
	}

	public void DefeatEnemy(AbstractInFieldObject bullet, AbstractInFieldObject enemy)
	{
		Combo++;
		// Combo window is 11 - Combo seconds: combo 1 gives 10 s, combo 9 gives 2 s, and combo 10
		// or more gives 1 s.
		RemainComboTime = (Combo >= 10) ? 1f : (11f - Combo);
		float Distance = 11f - enemy.Position.distance;
		if(Distance < 0)
		{
			Distance = 1;
		}
		// Bonus is (11 - distance) * 100 * Combo, and a distance past 11 counts as 1. Distance 3
		// at combo 2 gives 8*100*2 = 1600.
		ulong bonus = (ulong)(Distance * 100 * Combo);
		Score += bonus;
		float ChargeLine = _field.Player.CurrentSpecialChaege;
		_field.Player.CurrentSpecialChaege += Combo;
		// The sound plays when the charge crosses a multiple of 100: 195 plus combo 7 gives 202
		// and crosses.
		if ((int)(ChargeLine / 100) < (int)((ChargeLine + Combo) / 100))
		{
			_soundController.PlayOneshot(SoundId.GAUGE_UP);
		}

		// The enemy's world position is converted to screen space, where the floating label is
		// created.
		var scrPos = MainCamera.WorldToScreenPoint(enemy.Position.ToVector3(UnityEngine.Vector3.zero));
		_labelQueue.Add(new LabelQueueStruct {
			LabelString = String.Format("+{0}",bonus),
			Position = scrPos
		});

		DefeatCount += 1;
		if (CurrentGameLevel * 10 <= DefeatCount)
		{
			// Kills rise by one at a time, so this always returns the count to zero: level 2
			// levels up at exactly 20 kills.
			DefeatCount -= CurrentGameLevel * 10;
			CurrentGameLevel += 1;
			_soundController.PlayOneshot(SoundId.LEVELUP);
		}
	}

	private struct LabelQueueStruct
	{
		public String LabelString;
		public UnityEngine.Vector3 Position;
	}
	/// <summary>
	/// Floating score labels waiting for AddFieldLabel; filled by DefeatEnemy and cleared at each
	/// frame's start.
	/// </summary>
	List<LabelQueueStruct> _labelQueue = new List<LabelQueueStruct>();

	private void AddFieldLabel()
	{
		foreach (var item in _labelQueue)
		{
			var label = _charaFactory.CreateLabel(item.LabelString, item.Position);
			_field.AddCharacter(label);
		}
	}

	// スコア関連
	private struct HiscoreStruct
	{
		public DateTime ScoreDateTime;
		public ulong Score;
		public float AliveTime;
	}
	/// <summary>
	/// Each line holds date, alive time and score, separated by tabs, as written by SaveHighscore.
	/// A missing file gives an empty list.
	/// </summary>
	private List<HiscoreStruct> LoadHighscore()
	{
		var Highscores = new List<HiscoreStruct>();
		string HighscoreFilePath = Path.Combine(Application.persistentDataPath, "highscore.txt");
		var HighscoreFile = new FileInfo(HighscoreFilePath);
		if (HighscoreFile.Exists)
		{
			using (var sr = new StreamReader(HighscoreFilePath))
			{
				string s = sr.ReadLine();
				while (s != null)
				{
					string[] aryHighscore = s.Split('\t');
					var score = new HiscoreStruct()
					{
						ScoreDateTime = DateTime.Parse(aryHighscore[0]),
						AliveTime = float.Parse(aryHighscore[1]),
						Score = ulong.Parse(aryHighscore[2])
					};
					Highscores.Add(score);
					s = sr.ReadLine();
				}
				sr.Close();
			}
		}
		return Highscores;
	}

	/// <summary>
	/// Appends this run, sorts by score high to low, keeps at most ten, and rewrites the whole
	/// file. Alive time is written and parsed with the current culture's number format.
	/// </summary>
	private List<HiscoreStruct> SaveHighscore(DateTime currentTime, ulong score, float aliveTime)
	{
		var currScore = new HiscoreStruct { ScoreDateTime = currentTime, AliveTime = aliveTime, Score = score };

		var highscore = LoadHighscore();
		highscore.Add(currScore);
		var ordered = highscore.OrderByDescending(x => x.Score);
		var result = new List<HiscoreStruct>(ordered.Take(10));

		string HighscoreFilePath = Path.Combine(Application.persistentDataPath, "highscore.txt");
		using (var sw = new StreamWriter(HighscoreFilePath))
		{
			for (int i = 0; i < 10; i++)
			{
				if (result.Count <= i)
				{
					break;
				}
				var sb = new StringBuilder();
				sb.Append(result[i].ScoreDateTime.ToString(FORMAT_HISCORE_DATETIME)).Append('\t').Append(result[i].AliveTime).Append('\t').Append(result[i].Score.ToString());
				sw.WriteLine(sb.ToString());
			}
			sw.Close();
		}

		return result;
	}

	// Titleシーンへの遷移
    private void GotoTitleScene()
    {
		// The BGM is stopped before the title scene loads.
		DisposeResource();
        SceneManager.LoadScene("TitleScene");
    }
	private void DisposeResource()
	{
		_soundController.StopBGM();
	}
}
