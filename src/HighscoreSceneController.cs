/*
 * Drives the high-score screen. On start it wires the Back and Delete buttons, starts looping
 * music, lays out four side-by-side text columns, and fills them from highscore.txt in the
 * persistent data folder. Each score adds one line to every column, so the columns line up row by
 * row. Delete removes the file and redraws the columns, which then come out empty. Back stops the
 * music and loads the title scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.IO;

public class HighscoreSceneController : MonoBehaviour
{
    #region Consts

    private static readonly string FORMAT_HISCORE_DATETIME = "yyyy/MM/dd HH:mm:ss";

    #endregion


    #region struct HiscoreStruct

    /// <summary>
    /// Holds one parsed line of the score file.
    /// </summary>
    private struct HiscoreStruct
    {
        public DateTime ScoreDateTime;
        public ulong Score;
        public float AliveTime;
    }

    #endregion

    #region Public fields

    public Canvas UICanvas;
    public Button DeleteHighscoreButton;
    public Button BackButton;

    public Text ScoreNumberLabel;
    public Text ScoreLabel;
    public Text GameTimeLabel;
    public Text ScoreDateLabel;

    #endregion

    #region Logic Fields and Properties

    /// <summary>
    /// タイトル用BGMのAudioSource
    /// </summary>
    private AudioSource MusicAudioSource;
    private AudioClip Bgm;
    private AudioClip DeleteSound;

    #endregion

    #region Unity's Lifecycle methods

    private void Start()
    {
        // SetButtonListener skips any button left unassigned.
        this.SetButtonListener(BackButton, OnClickBackButton);
        this.SetButtonListener(DeleteHighscoreButton, OnClickDeleteHighscoreButton);

        //BGM
        this.MusicAudioSource = this.GetComponent<AudioSource>();
        // Clips are loaded by resource path; the delete clip is later played with PlayOneShot over
        // the looping music.
        this.Bgm = Resources.Load("Musics/kore-ha-chikoku-ni-narimasuka") as AudioClip;
        this.DeleteSound = Resources.Load("Sounds/bom13") as AudioClip;
        this.MusicAudioSource.clip = this.Bgm;
        this.MusicAudioSource.loop = true;
        this.MusicAudioSource.Play();

        // The BGM fields are set before the UI is built: a line of the file that fails to parse
        // throws in SetUI, and Back and Delete still need the audio source.
        this.SetUI();
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private void SetUI()
    {
        AlignButton();

        var canvasRectTransform = this.UICanvas.GetComponent<RectTransform>();

        // Columns start at 1/16, 4/16, 8/16 and 12/16 of the canvas width and are vertically
        // centred. On a 1600×900 canvas that gives x = 100, 400, 800 and 1200 at y = 450.
        this.ScoreNumberLabel.transform.position
            = new Vector3(canvasRectTransform.sizeDelta.x / 16, canvasRectTransform.sizeDelta.y / 2, 0);
        // The number column is 1/16 of the canvas width wide and the other three columns are 1/4,
        // each half the canvas height tall.
        ScoreNumberLabel.rectTransform.SetSizeWithCurrentAnchors(UnityEngine.RectTransform.Axis.Horizontal, canvasRectTransform.sizeDelta.x / 16);
        ScoreNumberLabel.rectTransform.SetSizeWithCurrentAnchors(UnityEngine.RectTransform.Axis.Vertical, canvasRectTransform.sizeDelta.y / 2);

        this.ScoreLabel.transform.position
            = new Vector3(canvasRectTransform.sizeDelta.x * 4 / 16, canvasRectTransform.sizeDelta.y / 2, 0);
        ScoreLabel.rectTransform.SetSizeWithCurrentAnchors(UnityEngine.RectTransform.Axis.Horizontal, canvasRectTransform.sizeDelta.x / 4);
        ScoreLabel.rectTransform.SetSizeWithCurrentAnchors(UnityEngine.RectTransform.Axis.Vertical, canvasRectTransform.sizeDelta.y / 2);

        this.GameTimeLabel.transform.position
            = new Vector3(canvasRectTransform.sizeDelta.x * 8 / 16, canvasRectTransform.sizeDelta.y / 2, 0);
        GameTimeLabel.rectTransform.SetSizeWithCurrentAnchors(UnityEngine.RectTransform.Axis.Horizontal, canvasRectTransform.sizeDelta.x / 4);
        GameTimeLabel.rectTransform.SetSizeWithCurrentAnchors(UnityEngine.RectTransform.Axis.Vertical, canvasRectTransform.sizeDelta.y / 2);

        this.ScoreDateLabel.transform.position
            = new Vector3(canvasRectTransform.sizeDelta.x * 12 / 16, canvasRectTransform.sizeDelta.y / 2, 0);
        ScoreDateLabel.rectTransform.SetSizeWithCurrentAnchors(UnityEngine.RectTransform.Axis.Horizontal, canvasRectTransform.sizeDelta.x / 4);
        ScoreDateLabel.rectTransform.SetSizeWithCurrentAnchors(UnityEngine.RectTransform.Axis.Vertical, canvasRectTransform.sizeDelta.y / 2);

        this.ShowHighscore();
    }

    #endregion

    private void ShowHighscore()
    {
        var hiscores = LoadHighscore();

        var sbNums = new StringBuilder();
        var sbScores = new StringBuilder();
        var sbGameTime = new StringBuilder();
        var sbScoreDate = new StringBuilder();

        int cntLine = 1;
        foreach (var hiscore in hiscores)
        {
            // Rows are numbered from 1 in file order; no sorting happens here.
            sbNums.Append(cntLine).AppendLine();
            // The score gets group separators; for example, 1234567 shows as 1,234,567 in a
            // culture that groups with commas.
            sbScores.Append(string.Format("{0:#,0}", hiscore.Score)).AppendLine();
            // Under a minute, only seconds are shown (42.3 becomes 42.30s). Otherwise minutes are
            // right-aligned to width 4 and followed by seconds, so 125.5 becomes "   2m 5.50s".
            if (hiscore.AliveTime < 60)
            {
                sbGameTime.Append(string.Format("{0:0.00}s", hiscore.AliveTime % 60)).AppendLine();
            }
            else
            {
                sbGameTime.Append(string.Format("{0,4}m {1:0.00}s", (int)(hiscore.AliveTime / 60), hiscore.AliveTime % 60)).AppendLine();
            }
            sbScoreDate.Append(string.Format("{0:yyyy/MM/dd HH:mm}", hiscore.ScoreDateTime)).AppendLine();

            cntLine++;
        }

        ScoreNumberLabel.text = sbNums.ToString();
        ScoreLabel.text = sbScores.ToString();
        GameTimeLabel.text = sbGameTime.ToString();
        ScoreDateLabel.text = sbScoreDate.ToString();
    }

    private void AlignButton()
    {
        var canvasRectTransform = this.UICanvas.GetComponent<RectTransform>();
        var backRectTransform = this.BackButton.GetComponent<RectTransform>();

        /// Buttonの位置設定。
        this.BackButton.transform.position = new Vector3(canvasRectTransform.sizeDelta.x / 2, (backRectTransform.sizeDelta.y * 1), -1);
        // Both buttons are stacked using the Back button's height: Back sits one height up and
        // Delete two heights up, both centred horizontally.
        this.DeleteHighscoreButton.transform.position = new Vector3(canvasRectTransform.sizeDelta.x / 2, (backRectTransform.sizeDelta.y * 2), -1);
    }

    private void SetButtonListener(Button btn, UnityEngine.Events.UnityAction evt)
    {
        if (btn != null)
        {
            btn.onClick.AddListener(evt);
        }
    }

    /// <summary>
    /// BACK ボタンのクリック時に呼ばれます。
    /// </summary>
    public void OnClickBackButton()
    {
        BackToTitleScene();
    }

    public void OnClickDeleteHighscoreButton()
    {
        var filePath = System.IO.Path.Combine(Application.persistentDataPath, "highscore.txt");
        var hiscoreFile = new System.IO.FileInfo(filePath);
        // The file is deleted before the redraw, so ShowHighscore finds no file and clears all
        // four columns.
        hiscoreFile.Delete();
        this.MusicAudioSource.PlayOneShot(this.DeleteSound);
        this.ShowHighscore();
    }

    /// <summary>
    /// タイトル シーンへ遷移します。
    /// </summary>
    private void BackToTitleScene()
    {
        DisposeResource();
        SceneManager.LoadScene("TitleScene");
    }

    private void DisposeResource()
    {
        //BGM
        this.MusicAudioSource.Stop();
    }

    private List<HiscoreStruct> LoadHighscore()
    {
        List<HiscoreStruct> result = new List<HiscoreStruct>();
        var filePath = System.IO.Path.Combine(Application.persistentDataPath, "highscore.txt");
        var hiscoreFile = new System.IO.FileInfo(filePath);
        // With no file, the result is an empty list rather than an error.
        if (hiscoreFile.Exists)
        {
            // Each line holds three tab-separated fields: date, survival time in seconds, and
            // score. A line with fewer fields or a value that fails to parse throws out of this
            // method.
            using (var sr = new StreamReader(filePath))
            {
                var line = sr.ReadLine();
                while (line != null)
                {
                    var splited = line.Split('\t');
                    var aHiscore = new HiscoreStruct
                    {
                        ScoreDateTime = DateTime.Parse(splited[0]),
                        AliveTime = float.Parse(splited[1]),
                        Score = ulong.Parse(splited[2])
                    };
                    result.Add(aHiscore);
                    line = sr.ReadLine();
                }

                sr.Close();
            }
        }

        return result;
    }
}
