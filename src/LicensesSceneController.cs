/*
 * Shows the license text on its own screen, with looping background music and a Back button that
 * stops the music and returns to the title scene. The license text is loaded inside AlignButton,
 * so the layout and text are set before the music starts.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class LicensesSceneController : MonoBehaviour
{
    public Canvas UICanvas;
    public Button BackButton;
    public Text LicenseText;

    /// <summary>
    /// タイトル用BGMのAudioSource
    /// </summary>
    private AudioSource MusicAudioSource;
    private AudioClip Bgm;

    // Use this for initialization
    void Start()
    {
        this.SetButtonListener(BackButton, OnClickBackButton);
        AlignButton();

        //BGM
        this.MusicAudioSource = this.GetComponent<AudioSource>();
        this.Bgm = Resources.Load("Musics/kore-ha-chikoku-ni-narimasuka") as AudioClip;
        this.MusicAudioSource.clip = this.Bgm;
        this.MusicAudioSource.loop = true;
        this.MusicAudioSource.Play();
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void AlignButton()
    {
        // The Back button sits half its own height above the canvas bottom, and the text sits in
        // the canvas centre; both are centred horizontally.
        var canvasRectTransform = this.UICanvas.GetComponent<RectTransform>();
        var backRectTransform = this.BackButton.GetComponent<RectTransform>();

        /// Buttonの位置設定。
        this.BackButton.transform.position 
            = new Vector3(canvasRectTransform.sizeDelta.x / 2, backRectTransform.sizeDelta.y * 0.5f, -1);

        /// LicenseTextの設置。
        this.LicenseText.transform.position 
            = new Vector3(canvasRectTransform.sizeDelta.x / 2, canvasRectTransform.sizeDelta.y / 2, 0);
        var rectTransform = this.LicenseText.GetComponent<RectTransform>();
        // The text box fills 7/8 of the canvas width and 4/5 of its height, which is 1400×720 on a
        // 1600×900 canvas.
        rectTransform.sizeDelta
            = new Vector2(canvasRectTransform.sizeDelta.x * 7 / 8f,
                canvasRectTransform.sizeDelta.y * 4 / 5);
        // The license text is loaded as a TextAsset from Resources by path and placed into the
        // label whole.
        var textAsset = Resources.Load("Strings/resources_licenses") as TextAsset;
        this.LicenseText.text = textAsset.text;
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
}
