using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    public static class StartScenes
    {
        public static void Register()
        {
            SceneManager.AddBuilder("logo", BuildLogo);
            SceneManager.AddBuilder("cutscene", BuildCutscene);
            SceneManager.AddBuilder("loading", BuildLoading);
            // Both loading scenes share one builder, so they get the same objects.
            SceneManager.AddBuilder("loading_noise", BuildLoading);
            SceneManager.AddBuilder("screensaver", BuildScreensaver);
        }

        static void BuildLogo()
        {
            // save and services live on: GlobalManager and VkAuthController call DontDestroyOnLoad in Awake
            Build.Obj("save", null, typeof(GlobalManager), typeof(FBHandler), typeof(VKHandler), typeof(Serialization), typeof(VKPictureLoader));
            Build.Obj("services", null, typeof(RewardsAds), typeof(Purchaser), typeof(GoogleGamesHandler), typeof(VkAuthController),
                typeof(TuneController), typeof(DevToDevController), typeof(AppodealController), typeof(EveryplayController));
            Logo logo = null;
            // The lambda reads logo at click time, so assigning it below works; a click before
            // that line would throw.
            GameObject go = Build.Button("logo", null, () => logo.Click()).gameObject;
            Animator animator = Build.Add<Animator>(go);
            animator.AddClip("show_logo", 1f, "ShowEnd");
            animator.AddClip("hide_logo", 1f, "HideEnd");
            logo = Build.Add<Logo>(go);
        }

        static void BuildCutscene()
        {
            GameObject ui = Build.Obj("UI");
            AudioSource aud = Build.Obj("aud_cutscene", null, typeof(AudioSource)).GetComponent<AudioSource>();
            ButtonCutscene skip = null;
            // Same late binding as the logo: skip is filled in further down.
            Button button = Build.Button("skip", ui, () => skip.Click());
            GameObject go = Build.Obj("cutscene", ui, typeof(Animator));
            Animator animator = go.GetComponent<Animator>();
            animator.AddClip("cutscene", 0.5f, "AnimStart");
            animator.AddClip("cutscene", 6f, "AnimEnd");
            animator.AddClip("hide", 0.5f, "HideEnd");
            CutsceneUIManager manager = Build.Add<CutsceneUIManager>(go);
            manager.button = button;
            manager.aud_cutscene = aud;
            skip = Build.Add<ButtonCutscene>(button.gameObject);
            skip.cutscene = animator;
            skip.aud_cutscene = aud;
            LoadingPanel(ui);
            animator.Play("cutscene");
        }

        static void BuildLoading()
        {
            GameObject go = Build.Obj("loading", null, typeof(Animator), typeof(LoadingManager));
            // A component added in code gets no inspector references, so the animator is set here.
            go.GetComponent<LoadingManager>().loadingAnimator = go.GetComponent<Animator>();
        }

        static void BuildScreensaver()
        {
            GameObject ui = Build.Obj("UI", null, typeof(CanvasGroup));
            Build.Text("title", ui, "str_game_name");
            InterfacePanel error = Build.MessagePanel("panel_error", ui);
            ButtonPlay play = null;
            // Declared null first so the lambda can capture play before the component exists.
            play = Build.Add<ButtonPlay>(Build.Button("play", ui, () => play.Click()).gameObject);
            // after the panel: ScreensaverUIManager.Awake shows it through GameXmlParser.UpdateText
            Build.Obj("scripts", null, typeof(GameXmlParser), typeof(ScreensaverUIManager)).GetComponent<ScreensaverUIManager>().panelError = error;
            LoadingPanel(ui);
            MenuMusic();
        }

        internal static void LoadingPanel(GameObject ui)
        {
            Common.Methods.CanvasGroupHide(Build.Obj("panel_loading", ui, typeof(CanvasGroup)).GetComponent<CanvasGroup>());
            Build.Obj("loading", null, typeof(Loading));
        }

        internal static void MenuMusic()
        {
            Build.Obj("menu_mus", null, typeof(AudioSource), typeof(MenuMus)).GetComponent<AudioSource>().Play();
        }
    }
}
