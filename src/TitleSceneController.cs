/*
 * Drives the title screen: it wires up the menu buttons, positions them from the canvas size,
 * plays looping title music and lets the player choose a loadout before starting. The loadout is
 * CurrentSelectSkills, a six-entry array indexed by PlayerCharacterObject slot constants. The
 * click handlers cycle it through the null-terminated lists SelectableShots, SelectableDefences
 * and SelectabeSkills, and UpdateSkillButton then refreshes the button's icon. Starting the game
 * hands that array to MainSceneStartParameter.Instance, and every scene change first stops the
 * music through DisposeResource.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Assets.Scripts.Skills;
using Assets.Scripts.Characters;
using Assets.Scripts.Scenes.Main;

public class TitleSceneController : MonoBehaviour
{
    public Camera MainCamera = null;
    public Canvas UICanvas = null;
    public Text TitleLabel = null;
    public Button StartButton = null;
    public Button LicensesButton = null;
    public Button HiscoreButton = null;
    public Button EndButton = null;

    public Button ShotSelectButton = null;
    public Button DefenceSelectButton = null;
    /// <summary>
    /// Start indexes SKILL_SPECIAL through SKILL_SPECIAL + 3, so the list needs at least that many
    /// entries.
    /// </summary>
    public List<Button> SkillSelectButtons = null;

    private AudioSource MusicAudioSource = null;
    private AudioClip Bgm = null;

    /// <summary>
    /// A null entry means an empty slot; the main shot, defence and special slots are read through
    /// the PlayerCharacterObject index constants.
    /// </summary>
    private AbstractSkill[] CurrentSelectSkills = null;

    /// <summary>
    /// Each list holds single instances, so a skill chosen in two slots is the same object. The
    /// trailing null marks the end of the list for the click handlers.
    /// </summary>
    private AbstractSkill[] SelectableShots = new AbstractSkill[] {
        new NormalBulletSkill(),
        new PierceBulletSkill(),
        null,
    };
    private AbstractSkill[] SelectableDefences = new AbstractSkill[] {
        new DefenceSkill(),
        null
    };
    /// <summary>
    /// Special slots step onto this null as well, which is how a slot becomes empty.
    /// </summary>
    private AbstractSkill[] SelectabeSkills = new AbstractSkill[] {
        new HealingSKill(),
        new SlowdownSkill(),
        new EliminateSkill(),
        null
    };


    public CharacterFactory _charaFactory { get; private set; }
    // Use this for initialization
    void Start()
    {
        // Must be set before AlignButton runs, because CreateSpecialSkillButtons calls
        // UpdateSkillButton, which reads this factory.
        _charaFactory = new CharacterFactory().Init();
        SetButtonListener(StartButton, OnClickStartButton);
        SetButtonListener(HiscoreButton, OnClickHiscoreButton);
        SetButtonListener(LicensesButton, OnClickLicensesButton);
        SetButtonListener(EndButton, OnClickEndButton);
        SetButtonListener(ShotSelectButton, OnClickShot);
        SetButtonListener(DefenceSelectButton, OnClickDefence);
        // Each special button gets its own parameterless wrapper, because a UnityAction callback
        // takes no arguments.
        SetButtonListener(SkillSelectButtons[PlayerCharacterObject.SKILL_SPECIAL+0], OnClickSpecialSKill1);
        SetButtonListener(SkillSelectButtons[PlayerCharacterObject.SKILL_SPECIAL+1], OnClickSpecialSKill2);
        SetButtonListener(SkillSelectButtons[PlayerCharacterObject.SKILL_SPECIAL+2], OnClickSpecialSKill3);
        SetButtonListener(SkillSelectButtons[PlayerCharacterObject.SKILL_SPECIAL+3], OnClickSpecialSKill4);

        // Default loadout in array order: normal shot, defence, healing, slowdown, then two empty
        // entries. AlignButton reads it, so it must be built first.
        CurrentSelectSkills = new AbstractSkill[]{
            SelectableShots[0],
            SelectableDefences[0],
            SelectabeSkills[0],
            SelectabeSkills[1],
            null,
            null
        };

        // Layout, and with it the first icon refresh, runs only when these three buttons are
        // assigned.
        if (StartButton != null && LicensesButton != null && EndButton != null)
        {
            AlignButton();
        }


        // Needs an AudioSource on this game object; the clip loops until DisposeResource stops it.
        MusicAudioSource = GetComponent<AudioSource>();
        Bgm = Resources.Load<AudioClip>("Musics/meisou");
        MusicAudioSource.clip = Bgm;
        MusicAudioSource.loop = true;
        MusicAudioSource.Play();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /**
	 * ボタンの位置合わせ
	 */
    private void AlignButton()
    {
        // The canvas sizeDelta serves as the screen size, and EndButton's size is the unit for all
        // four menu buttons. With an 800x600 canvas and a 160x40 button, the title goes to (400,
        // 450), Start to (320, 140), Hiscore to (480, 140), Licenses to (320, 100) and End to
        // (480, 100).
        var canvasRect = UICanvas.GetComponent<RectTransform>();

        TitleLabel.transform.position = new Vector3(canvasRect.sizeDelta.x / 2, canvasRect.sizeDelta.y * 3 / 4, 0);

        var rectTransform = EndButton.GetComponent<RectTransform>();
        EndButton.transform.position = new Vector3(
            (canvasRect.sizeDelta.x + rectTransform.sizeDelta.x) / 2,
            rectTransform.sizeDelta.y * 2.5f, 0);

        LicensesButton.transform.position = new Vector3(
            (canvasRect.sizeDelta.x - rectTransform.sizeDelta.x) / 2,
            rectTransform.sizeDelta.y * 2.5f, 0);

        HiscoreButton.transform.position = new Vector3(
            (canvasRect.sizeDelta.x + rectTransform.sizeDelta.x) / 2,
            rectTransform.sizeDelta.y * 3.5f, 0
            );

        StartButton.transform.position = new Vector3(
            (canvasRect.sizeDelta.x - rectTransform.sizeDelta.x) / 2,
            rectTransform.sizeDelta.y * 3.5f, 0);

        CreateSpecialSkillButtons(canvasRect);
    }

    private void CreateSpecialSkillButtons(RectTransform canvasRect)
    {

        //ShotSelect
        var shotRect = ShotSelectButton.GetComponent<RectTransform>();
        // The shot and defence buttons sit 3.5 and 1.5 of their own widths left of centre, on the
        // canvas's vertical middle.
        ShotSelectButton.transform.position = new Vector3(
            canvasRect.sizeDelta.x/2 - shotRect.sizeDelta.x * 3.5f ,canvasRect.sizeDelta.y/2, 0);
        //DefenceSelect
        var defRect = DefenceSelectButton.GetComponent<RectTransform>();
        DefenceSelectButton.transform.position = new Vector3(
            canvasRect.sizeDelta.x/2 - defRect.sizeDelta.x * 1.5f ,canvasRect.sizeDelta.y/2, 0);

        //Skill1~4

        Button targetBtn = SkillSelectButtons[PlayerCharacterObject.SKILL_SPECIAL];
        var skRect = targetBtn.GetComponent<RectTransform>();
        // Special buttons start half a button right of centre and step one button width each. For
        // example, a canvas width of 800 and a button width of 80 give x = 440, 520, 600 and 680
        // for four slots.
        float startX = canvasRect.sizeDelta.x/2 + skRect.sizeDelta.x * 0.5f;
        for(int i = 0;i < PlayerCharacterObject.SPECIAL_SLOT_COUNT;i++)
        {
            SkillSelectButtons[PlayerCharacterObject.SKILL_SPECIAL+i].transform.position = new Vector3(
                startX,canvasRect.sizeDelta.y/2, 0);
            startX += skRect.sizeDelta.x;
        }

        //初期値の更新
        UpdateSkillButton(ShotSelectButton,CurrentSelectSkills[PlayerCharacterObject.SKILL_MAINSHOT]);
        UpdateSkillButton(DefenceSelectButton,CurrentSelectSkills[PlayerCharacterObject.SKILL_DEFENCE]);
        UpdateSkillButton(SkillSelectButtons[PlayerCharacterObject.SKILL_SPECIAL],CurrentSelectSkills[PlayerCharacterObject.SKILL_SPECIAL]);
        UpdateSkillButton(SkillSelectButtons[PlayerCharacterObject.SKILL_SPECIAL+1],CurrentSelectSkills[PlayerCharacterObject.SKILL_SPECIAL+1]);
        UpdateSkillButton(SkillSelectButtons[PlayerCharacterObject.SKILL_SPECIAL+2],CurrentSelectSkills[PlayerCharacterObject.SKILL_SPECIAL+2]);
        UpdateSkillButton(SkillSelectButtons[PlayerCharacterObject.SKILL_SPECIAL+3],CurrentSelectSkills[PlayerCharacterObject.SKILL_SPECIAL+3]);

        // These labels are looked up by name, and GameObject.Find only returns active objects, so
        // each label must be present and active in the scene. Each one sits one special-button
        // height above the row.
        var labelShot = GameObject.Find("LabelShotSkillGuidance").GetComponent<Text>();
        labelShot.transform.position =
            new Vector3(
                canvasRect.sizeDelta.x/2  - shotRect.sizeDelta.x * 3.5f,
                canvasRect.sizeDelta.y/2 + skRect.sizeDelta.y,-1);

        var labelDef = GameObject.Find("LabelDefenceSkillGuidance").GetComponent<Text>();
        labelDef.transform.position =
            new Vector3(
                canvasRect.sizeDelta.x/2  - shotRect.sizeDelta.x * 1.5f,
                canvasRect.sizeDelta.y/2 + skRect.sizeDelta.y,-1);

        var labelSp = GameObject.Find("LabelSpecialSkillGuidance").GetComponent<Text>();
        labelSp.transform.position =
            new Vector3(
                canvasRect.sizeDelta.x/2  + shotRect.sizeDelta.x * 1f + skRect.sizeDelta.x,
                canvasRect.sizeDelta.y/2 + skRect.sizeDelta.y,-1);
    }

    private int GetCurrentShotIndex(AbstractSkill currentSkill, AbstractSkill[] selectables)
    {
        // Matches by runtime type, because the selected entry may not be the same instance. The
        // current skill comes from the list it is looked up in, so the null terminator is not reached.
        for(int i = 0;i < selectables.Length;i++)
        {
            if(currentSkill.GetType().Equals(selectables[i].GetType()))
            {
                return i;
            }
        }
        // A result of -1 makes the caller's index + 1 pick entry 0.
        return -1;
    }
    /// <summary>
    /// The same type search, limited to SelectabeSkills; the only caller passes a non-null current
    /// skill.
    /// </summary>
    private int GetCurrentSpecialSkillIndex(AbstractSkill currentSkill)
    {
        for(int i = 0;i < SelectabeSkills.Length;i++)
        {
            if(currentSkill.GetType().Equals(SelectabeSkills[i].GetType()))
            {
                return i;
            }
        }
        return -1;
    }

    /**
	 * Buttonへのコールバック登録
	 */
    private void SetButtonListener(Button btn, UnityEngine.Events.UnityAction evt)
    {
        // A missing button gets no listener instead of causing an exception.
        if (btn != null)
        {
            btn.onClick.AddListener(evt);
        }
    }

    public void OnClickShot()
    {
        // GetCurrentShotIndex searches the list it is given; the defence handler passes SelectableDefences.
        int index = GetCurrentShotIndex(CurrentSelectSkills[PlayerCharacterObject.SKILL_MAINSHOT], SelectableShots);
        // Wraps past the null terminator: NormalBulletSkill (0) goes to PierceBulletSkill (1), and
        // from 1 the next entry is null, so the choice returns to 0.
        CurrentSelectSkills[PlayerCharacterObject.SKILL_MAINSHOT] = SelectableShots[SelectableShots[(index +1)] == null ? 0 : index + 1];
        UpdateSkillButton(ShotSelectButton,CurrentSelectSkills[PlayerCharacterObject.SKILL_MAINSHOT]);
    }


    public void OnClickDefence()
    {
        int index = GetCurrentShotIndex(CurrentSelectSkills[PlayerCharacterObject.SKILL_DEFENCE], SelectableDefences);
        // With a single defence, index 0 finds null at entry 1, so the choice stays on
        // DefenceSkill.
        CurrentSelectSkills[PlayerCharacterObject.SKILL_DEFENCE] = SelectableDefences[SelectableDefences[(index +1)] == null ? 0 : index + 1];
        UpdateSkillButton(DefenceSelectButton,CurrentSelectSkills[PlayerCharacterObject.SKILL_DEFENCE]);
    }

    public void OnClickSpecialSKill1()
    {
        OnClickSpecialSkill(0);
    }
    public void OnClickSpecialSKill2()
    {
        OnClickSpecialSkill(1);
    }
    public void OnClickSpecialSKill3()
    {
        OnClickSpecialSkill(2);
    }
    public void OnClickSpecialSKill4()
    {
        OnClickSpecialSkill(3);
    }

    /// <summary>
    /// Unlike the shot and defence slots, a special slot steps onto the terminating null: Healing,
    /// Slowdown, Eliminate, empty, then back to Healing.
    /// </summary>
    public void OnClickSpecialSkill(int index)
    {
        AbstractSkill next;
        if(CurrentSelectSkills[PlayerCharacterObject.SKILL_SPECIAL+index] == null)
        {
            next = SelectabeSkills[0];
        }
        else
        {
            int current = GetCurrentSpecialSkillIndex(CurrentSelectSkills[PlayerCharacterObject.SKILL_SPECIAL+index]);
            next = SelectabeSkills[current + 1];
        }
        CurrentSelectSkills[PlayerCharacterObject.SKILL_SPECIAL+index] = next;
        UpdateSkillButton(SkillSelectButtons[PlayerCharacterObject.SKILL_SPECIAL+index],next);
    }

    public void UpdateSkillButton(Button btn,AbstractSkill skill)
    {
        // An empty slot clears the sprite; otherwise the factory looks the icon up by the skill's
        // sprite name.
        btn.image.sprite = skill == null ? null : _charaFactory.GetSpriteImage(skill.ICON_SPRITE_NAME);
    }

    public void OnClickStartButton()
    {
        GotoMainScene();
    }
    public void OnClickHiscoreButton()
    {
        DisposeResource();
        SceneManager.LoadScene("HiscoreScene");
    }
    public void OnClickLicensesButton()
    {
        DisposeResource();
        SceneManager.LoadScene("LicensesScene");
    }
    public void OnClickEndButton()
    {
        // Application.Quit has no effect while running inside the editor.
        Application.Quit();
    }

    private void GotoMainScene()
    {

        // The array itself is passed, not copied, so the main scene gets the same skill instances
        // chosen on this screen.
        MainSceneStartParameter MainSceneStartParameter = new MainSceneStartParameter(){
            StartupSkills = CurrentSelectSkills
        };
        MainSceneStartParameter.Instance = MainSceneStartParameter;

        DisposeResource();
        SceneManager.LoadScene("MainScene");
    }

    private void DisposeResource()
    {
        MusicAudioSource.Stop();
    }
}
