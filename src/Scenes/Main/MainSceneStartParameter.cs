/*
 * Carries the skill set into the main scene through a static Instance that InitPlayer reads; when
 * Instance is null, the player gets default skills instead.
 */
using Assets.Scripts.Skills;

namespace Assets.Scripts.Scenes.Main
{
    public class MainSceneStartParameter
    {
        public AbstractSkill[] StartupSkills { get; set; }
        public static MainSceneStartParameter _instance;

        public MainSceneStartParameter()
        {
        }
        public static MainSceneStartParameter Instance
        {
            get
            {
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }
    }
}
