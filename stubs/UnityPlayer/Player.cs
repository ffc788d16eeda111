// Stands in for the Unity player, which can't be had here. It builds the objects each scene's controller needs
// (every public field it reads, named after the field, and the names it Finds), calls Start, then Update once a
// frame at 1/60 s, and loads the scene that SceneManager.LoadScene asks for. It starts on TitleScene and takes one
// command a line from standard input, answering each at once: click NAME, press X Y, release, key NAME, wait S, show.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Assets.Scripts.Characters;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityPlayer
{
    public class Player
    {
        private const float FrameTime = 1f / 60f;

        private static readonly Dictionary<string, Type> Controllers = new Dictionary<string, Type>
        {
            { "TitleScene", typeof(TitleSceneController) },
            { "MainScene", typeof(MainSceneController) },
            { "HiscoreScene", typeof(HighscoreSceneController) },
            { "LicensesScene", typeof(LicensesSceneController) },
        };

        /// <summary>The objects each scene's scripts Find by name.</summary>
        private static readonly Dictionary<string, string[]> FoundNames = new Dictionary<string, string[]>
        {
            { "TitleScene", new[] { "LabelShotSkillGuidance", "LabelDefenceSkillGuidance", "LabelSpecialSkillGuidance" } },
            { "MainScene", new[] { "Canvas" } },
            { "HiscoreScene", new string[0] },
            { "LicensesScene", new string[0] },
        };

        /// <summary>Entries of each list field: the title reads its special buttons from SKILL_SPECIAL on.</summary>
        private static readonly Dictionary<string, int> ListSizes = new Dictionary<string, int>
        {
            { "SkillSelectButtons", PlayerCharacterObject.SKILL_SPECIAL + PlayerCharacterObject.SPECIAL_SLOT_COUNT },
            { "SkillButtonList", PlayerCharacterObject.SPECIAL_SLOT_COUNT },
        };

        /// <summary>The bars that the main scene scales; the scene gives them a plain sprite.</summary>
        private static readonly string[] Gauges = { "LifeGaugeObject", "ChargeGaugeObject" };

        private MonoBehaviour controller;

        public Player(string persistentDataPath)
        {
            Screen.width = 800;
            Screen.height = 600;
            // deltaTime stays at 1/60 s for every frame, where Unity's follows the real time each
            // frame took.
            Time.deltaTime = FrameTime;
            Application.persistentDataPath = persistentDataPath;
            Application.quitRequested = false;
            Input.mouseButtonHeld = false;
            Input.keysHeld.Clear();
            AudioSource.oneShots.Clear();
            Load("TitleScene");
        }

        public bool Quitting => Application.quitRequested;

        public MonoBehaviour Controller => controller;

        public static void Main(string[] args)
        {
            var player = new Player(args.Length > 0 ? args[0] : Directory.GetCurrentDirectory());
            string line;
            while (!player.Quitting && (line = Console.ReadLine()) != null)
            {
                try
                {
                    Console.Write(player.Do(line));
                }
                catch (Exception e)
                {
                    // As the engine does, a script's exception is logged and the game goes on.
                    Console.WriteLine("error: " + e);
                }
                Console.Out.Flush();
            }
        }

        /// <summary>Runs one command and gives its answer, empty but for show and mistakes.</summary>
        public string Do(string line)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (words.FirstOrDefault())
            {
                case null:
                    return string.Empty;
                case "click":
                    return Click(words.Length > 1 ? words[1] : string.Empty);
                case "press":
                    Input.mousePosition = new Vector3(
                        float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0f);
                    Input.mouseButtonHeld = true;
                    return string.Empty;
                case "release":
                    Input.mouseButtonHeld = false;
                    return string.Empty;
                case "key":
                    var key = Enum.Parse<KeyCode>(words[1]);
                    Input.keysHeld.Add(key);
                    try
                    {
                        Frame();
                    }
                    finally
                    {
                        // The key goes up even when a script throws in that frame, as a real key would.
                        Input.keysHeld.Remove(key);
                    }
                    Frame();
                    return string.Empty;
                case "wait":
                    var frames = Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameTime);
                    for (int i = 0; i < frames && !Quitting; i++)
                    {
                        Frame();
                    }
                    return string.Empty;
                case "show":
                    return Show();
                default:
                    return "unknown command: " + words[0] + "\n";
            }
        }

        private string Click(string name)
        {
            var target = SceneManager.objects.FirstOrDefault(
                x => x.name == name && x.activeInHierarchy && x.GetExisting(typeof(Button)) != null);
            if (target == null)
            {
                return "no active button " + name + "\n";
            }
            // onClick fires whenever the object is active; this Button has no interactable state,
            // unlike Unity's, which ignores clicks while not interactable.
            target.GetComponent<Button>().onClick.Invoke();
            LoadAskedScene();
            return string.Empty;
        }

        private void Frame()
        {
            // Only the scene controller's Update runs each frame, where Unity calls Update on
            // every enabled script in the scene.
            Call("Update");
            LoadAskedScene();
        }

        private void LoadAskedScene()
        {
            if (SceneManager.sceneAskedFor != null && !Quitting)
            {
                Load(SceneManager.sceneAskedFor);
            }
        }

        private void Load(string sceneName)
        {
            SceneManager.objects.Clear();
            SceneManager.sceneName = sceneName;
            SceneManager.sceneAskedFor = null;
            var type = Controllers[sceneName];
            controller = (MonoBehaviour)new GameObject(type.Name).GetComponent(type);
            foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (ListSizes.TryGetValue(field.Name, out var count))
                {
                    var list = (IList)Activator.CreateInstance(field.FieldType);
                    for (int i = 0; i < count; i++)
                    {
                        list.Add(Build(field.Name + i, field.FieldType.GetGenericArguments()[0]));
                    }
                    field.SetValue(controller, list);
                }
                else if (typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType))
                {
                    field.SetValue(controller, Build(field.Name, field.FieldType));
                }
            }
            foreach (var name in FoundNames[sceneName])
            {
                Build(name, typeof(GameObject));
            }
            foreach (var gauge in SceneManager.objects.Where(x => Gauges.Contains(x.name)))
            {
                gauge.GetComponent<SpriteRenderer>().sprite = new Sprite("gauge", 50, 50);
            }
            Call("Start");
        }

        /// <summary>
        /// An object of the scene, laid out as the scene would: canvases fill the screen, the title's skill choice
        /// buttons are 80x80 icons, other UI parts are 160x30.
        /// </summary>
        private static object Build(string name, Type type)
        {
            var obj = new GameObject(name);
            obj.GetComponent<RectTransform>().sizeDelta = type == typeof(Canvas) || name == "Canvas"
                ? new Vector2(Screen.width, Screen.height)
                : name.Contains("Select") ? new Vector2(80f, 80f) : new Vector2(160f, 30f);
            if (type == typeof(Camera))
            {
                obj.transform.position = new Vector3(0f, 0f, -10f);
            }
            return type == typeof(GameObject) ? obj : obj.GetComponent(type);
        }

        private void Call(string method)
        {
            // A controller lacking the method makes GetMethod give null and the call throw, where
            // Unity simply skips a script with no Start or Update.
            controller.GetType()
                .GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Invoke(controller, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        private static string Show()
        {
            var sb = new StringBuilder();
            sb.Append("scene: ").Append(SceneManager.sceneName).Append('\n');
            var camera = SceneManager.objects.Select(x => x.GetExisting(typeof(Camera)) as Camera).FirstOrDefault(x => x != null);
            string music = null;
            foreach (var obj in SceneManager.objects.Where(x => x.activeInHierarchy).ToList())
            {
                if (obj.GetExisting(typeof(Text)) is Text text)
                {
                    sb.Append(obj.name).Append(": ").Append(text.text.Replace("\r", string.Empty).Replace("\n", "\\n")).Append('\n');
                }
                var image = obj.GetExisting(typeof(Image)) as Image;
                var spriteRenderer = obj.GetExisting(typeof(SpriteRenderer)) as SpriteRenderer;
                if (image?.sprite != null)
                {
                    AppendSprite(sb, obj.name, image.sprite, obj.transform.position);
                }
                else if (spriteRenderer?.sprite != null)
                {
                    AppendSprite(sb, obj.name, spriteRenderer.sprite, camera.WorldToScreenPoint(obj.transform.position));
                }
                if (obj.GetExisting(typeof(AudioSource)) is AudioSource source && source.isPlaying)
                {
                    music = source.clip.name;
                }
            }
            sb.Append("music: ").Append(music ?? "none").Append('\n');
            sb.Append("sounds: ").Append(AudioSource.oneShots.Count == 0 ? "none" : string.Join(", ", AudioSource.oneShots)).Append('\n');
            AudioSource.oneShots.Clear();
            return sb.ToString();
        }

        private static void AppendSprite(StringBuilder sb, string name, Sprite sprite, Vector3 screenPosition)
        {
            sb.Append(string.Format(CultureInfo.InvariantCulture, "{0} {1} at ({2}, {3})\n",
                name, sprite.name, (int)Math.Round(screenPosition.x), (int)Math.Round(screenPosition.y)));
        }
    }
}
