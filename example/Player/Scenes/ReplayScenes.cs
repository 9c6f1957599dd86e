using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Player
{
    public static class ReplayScenes
    {
        public static void Register()
        {
            SceneManager.AddBuilder("replay", BuildReplay);
            // The banner variant builds the very same objects; whatever differs is not set here.
            SceneManager.AddBuilder("replay_banner", BuildReplay);
        }

        static void BuildReplay()
        {
            Build.Obj("aud_touch_button", null, typeof(AudioSource));
            GameObject ui = Build.Obj("UI", null, typeof(CanvasGroup), typeof(GameXmlParser));
            StartScenes.LoadingPanel(ui);
            ReplayUIManager m = Build.Add<ReplayUIManager>(ui);
            m.textTablet = Build.Text("text_tablet", ui, "000000");
            m.textCatsRun = Build.Text("text_cats_run", ui, "000000");
            m.textCatsBest = Build.Text("text_cats_best", ui, "000000");
            m.textBonus = Build.Text("text_bonus", ui, "");
            m.textTime = Build.Text("text_time", ui, "");
            m.textPlay = Build.Text("text_play", ui, "");
            // Each object is named by the enum member's ToString, so renaming a member renames its
            // object.
            foreach (Interface.Buttons b in new[] { Interface.Buttons.Replay, Interface.Buttons.Home, Interface.Buttons.Top,
                Interface.Buttons.Rate, Interface.Buttons.Share, Interface.Buttons.BackToMenu })
                Build.UIButton(b.ToString(), ui, b);
            // Built apart from the list because the manager keeps this button's Button component.
            m.buttonAds = Build.UIButton("Ads", ui, Interface.Buttons.Ads).GetComponent<Button>();
            m.panelLogin = Build.Panel("panel_login", ui);
            Build.UIButton("Facebook", m.panelLogin.gameObject, Interface.Buttons.Facebook);
            Build.UIButton("Vkontakte", m.panelLogin.gameObject, Interface.Buttons.Vkontakte);
            m.panelShare = Build.Panel("panel_share", ui);
            m.buttonShareFb = Build.UIButton("ShareFacebook", m.panelShare.gameObject, Interface.Buttons.ShareFacebook).gameObject;
            m.buttonShareVk = Build.UIButton("ShareVkontakte", m.panelShare.gameObject, Interface.Buttons.ShareVkontakte).gameObject;
            m.panelWait = Build.MessagePanel("panel_wait", ui, true);
            m.panelError = Build.MessagePanel("panel_error", ui, true);
            m.panelSucceess = Build.MessagePanel("panel_success", ui, false);
        }
    }
}
