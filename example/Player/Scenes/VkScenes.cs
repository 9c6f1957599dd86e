using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace Player
{
    public static class VkScenes
    {
        public static void Register()
        {
            SceneManager.AddBuilder("vk", BuildVk);
        }

        // Opened beside the menu, so every name here starts with vk_ (taps find objects by name).
        static void BuildVk()
        {
            GameObject ui = Build.Obj("UI_vk", null, typeof(Canvas), typeof(CanvasGroup));
            Build.Add<GameXmlParser>(ui).rootObject = ui;
            VkontakteUIManager m = Build.Add<VkontakteUIManager>(ui);
            m.UI = ui.GetComponent<Canvas>();
            m.eventSystem = Build.Obj("vk_event_system", null, typeof(EventSystem)).GetComponent<EventSystem>();
            Build.UIButton("vk_back", ui, Interface.Buttons.BackToMenu);
            m.current = Build.Obj("vk_current", ui);
            // Name and picture are children of vk_current, so deactivating it hides both.
            m.txtUser = Build.Text("vk_user", m.current, "");
            m.imgUser = Build.Obj("vk_user_picture", m.current, typeof(RawImage)).GetComponent<RawImage>();
            m.login = Build.Obj("vk_login", ui);
            Build.UIButton("vk_facebook", m.login, Interface.Buttons.Facebook);
            Build.UIButton("vk_vkontakte", m.login, Interface.Buttons.Vkontakte);
            GameObject list = Build.Obj("vk_buttons", ui, typeof(RectTransform));
            m.buttonList = list.GetComponent<RectTransform>();
            Build.UIButton("vk_community", list, Interface.Buttons.VkCommunity);
            Build.UIButton("vk_games", list, Interface.Buttons.VkGames);
            m.buttonLogout = Build.UIButton("vk_logout", list, Interface.Buttons.Logout).gameObject;
            m.buttonInvite = Build.UIButton("vk_invite", list, Interface.Buttons.VkInviteWindow).gameObject;
            m.buttonChange = Build.UIButton("vk_change", list, Interface.Buttons.Login).gameObject;
            // The change-login buttons use their own button types, unlike the plain login ones
            // above.
            m.panelChangeLogin = Build.Panel("vk_panel_change_login", ui);
            m.buttonChangeFacebook = Build.UIButton("vk_change_facebook", m.panelChangeLogin.gameObject, Interface.Buttons.ChangeFacebook).gameObject;
            m.buttonChangeVkontakte = Build.UIButton("vk_change_vkontakte", m.panelChangeLogin.gameObject, Interface.Buttons.ChangeVkontakte).gameObject;
            m.panelLogin = Build.Panel("vk_panel_login", ui);
            m.panelInvite = Build.Panel("vk_panel_invite", ui);
            Build.Obj("UI_panel_vk_invite_scrollbar", m.panelInvite.gameObject, typeof(Scrollbar));
            m.inviteList = Build.Obj("vk_invite_list", m.panelInvite.gameObject, typeof(RectTransform)).GetComponent<RectTransform>();
            m.panelWait = Build.MessagePanel("vk_panel_wait", ui, true);
            m.panelError = Build.MessagePanel("vk_panel_error", ui, true);
            m.panelSucceess = Build.MessagePanel("vk_panel_success", ui, false);

            // The invite row is built by hand rather than with Build.UIButton, so its touch clip,
            // button type and click listener are all set below; it ends up in
            // buttonInviteVkontakte.
            GameObject b = Build.Prefab("vk_invite_button", typeof(RectTransform), typeof(Button), typeof(Animator), typeof(InterfaceButton));
            b.GetComponent<Animator>().AddClip("touch_button_1", 0.2f, "TouchAnimEnd");
            InterfaceButton ib = b.GetComponent<InterfaceButton>();
            ib.buttonType = Interface.Buttons.VkInvite;
            b.GetComponent<Button>().onClick.AddListener(ib.Click);
            Build.Obj("vk_invite_picture", b, typeof(RawImage));
            Build.Text("vk_invite_name", b, "");
            m.buttonInviteVkontakte = b;
        }
    }
}
