using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using B = Interface.Buttons;

namespace Player
{
    public static class MenuScenes
    {
        public static void Register()
        {
            SceneManager.AddBuilder("menu", BuildMenu);
            // Both menu scenes are built identically.
            SceneManager.AddBuilder("menu_banner", BuildMenu);
        }

        static void BuildMenu()
        {
            // The root CanvasGroup lets Screen list the menu's top-level texts and buttons.
            GameObject ui = Build.Obj("UI", null, typeof(CanvasGroup));
            Build.Obj("aud_touch_button", null, typeof(AudioSource));
            MenuUIManager m = Build.Obj("scripts", null, typeof(GameXmlParser), typeof(NotificationHandler), typeof(MenuUIManager)).GetComponent<MenuUIManager>();

            m.title = Rect(Build.Text("title", ui, "str_game_name").gameObject);
            m.textTablet = Build.Text("text_tablet", ui, "");
            m.textCat = Build.Text("text_cat", ui, "");
            m.buttonPlay = Btn("Play", ui, B.Play);
            Btn("Shop", ui, B.Shop);
            Btn("Options", ui, B.Options);
            Btn("VkWindow", ui, B.VkWindow);
            Btn("MoreGames", ui, B.MoreGames);

            GameObject shop = (m.panelShop = Build.Panel("panel_shop", ui)).gameObject;
            m.textShopTablet = Build.Text("panel_shop_tablet", shop, "");
            m.buttonBuySmallPack = Btn("BuySmallPack", shop, B.BuySmallPack);
            m.buttonBuyBigPack = Btn("BuyBigPack", shop, B.BuyBigPack);
            m.buttonBuyNoAds = Btn("BuyNoAds", shop, B.ByNoads);
            // Each price text is a child of its buy button, named after it, in the button order
            // small, big, no-ads.
            m.textsPurchasing = new[] { m.buttonBuySmallPack, m.buttonBuyBigPack, m.buttonBuyNoAds }
                .Select(b => Build.Text(b.name + "_price", b.gameObject, "")).ToArray();
            GameObject custom = Build.Obj("UI_panel_shop_custom", shop);
            m.custom = Rect(custom);
            for (int i = 0; i < 10; i++)
            {
                // The extra i goes to the button with type BuySkin, and ButtonSkin.skin gets the
                // same i, so button k stands for skin k.
                GameObject skin = Build.UIButton("button_buy_tile_" + i, custom, B.BuySkin, i).gameObject;
                Build.Add<Image>(skin);
                Build.Text("cost", Build.Obj("cost", skin, typeof(Image)), "");
                Build.Text("state", skin, "");
                Build.Obj("checkmark", skin, typeof(Image));
                Build.Add<ButtonSkin>(skin).skin = i;
            }
            Build.Obj("UI_panel_shop_custom_scrollbar", shop, typeof(Scrollbar));
            Btn("ShopBack", shop, B.BackToMenu);

            GameObject options = (m.panelOptions = Build.Panel("panel_options", ui)).gameObject;
            m.imageMusic = Build.Add<Image>(Btn("Music", options, B.Music).gameObject);
            m.imageSound = Build.Add<Image>(Btn("Sound", options, B.Sound).gameObject);
            m.imageTv = Build.Add<Image>(Btn("Tv", options, B.Tv).gameObject);
            Btn("Credits", options, B.Credits);
            Btn("Support", options, B.Support);
            Btn("TermsOfUse", options, B.TermsOfUse);
            Btn("PrivatePolicy", options, B.PrivatePolicy);
            Build.Obj("UI_panel_options_info_scrollbar", options, typeof(Scrollbar));
            Build.Obj("UI_panel_options_options_scrollbar", options, typeof(Scrollbar));
            Btn("OptionsBack", options, B.BackToMenu);

            GameObject credits = (m.panelCredits = Build.Panel("panel_credits", ui)).gameObject;
            m.textsCredits = Rect(Build.Obj("panel_credits_names", credits, typeof(Animator)));
            m.textCredits = Build.Prefab("text_credits", typeof(Text));
            Btn("CreditsBack", credits, B.BackToMenu);

            // wait and error read their second Text, buy-skin, info and no-tablets their first
            m.panelWait = Build.MessagePanel("panel_wait", ui);
            m.panelError = Build.MessagePanel("panel_error", ui);
            Btn("ErrorBack", m.panelError.gameObject, B.BackToMenu);
            GameObject buySkin = (m.panelBuySkin = Build.Panel("panel_buy_skin", ui)).gameObject;
            Build.Text("panel_buy_skin_text", buySkin, "");
            Btn("Yes", buySkin, B.Yes);
            Btn("No", buySkin, B.No);
            GameObject info = (m.panelInfo = Build.Panel("panel_info", ui)).gameObject;
            Build.Text("panel_info_text", info, "");
            Btn("InfoYes", info, B.Yes);
            Btn("InfoNo", info, B.No);
            GameObject notablets = (m.panelNotablets = Build.Panel("panel_notablets", ui)).gameObject;
            Build.Text("panel_notablets_text", notablets, "str_menu_notablets");
            Btn("Ok", notablets, B.Ok);

            MenuManager manager = Build.Obj("menu_manager", null, typeof(MenuManager)).GetComponent<MenuManager>();
            manager.animatorDoor = Build.Obj("door", null, typeof(Animator)).GetComponent<Animator>();
            GameObject granny = Build.Obj("granny", null, typeof(Animator), typeof(CharacterMenuManager));
            (manager.animatorGranny = granny.GetComponent<Animator>()).AddClip("move", 2f, "AnimEnd");
            manager.animatorGrandson = Build.Obj("grandson", null, typeof(Animator)).GetComponent<Animator>();
            manager.aud_game_start = Build.Obj("aud_game_start", null, typeof(AudioSource)).GetComponent<AudioSource>();

            StartScenes.LoadingPanel(ui);
            StartScenes.MenuMusic();
        }

        static Button Btn(string name, GameObject parent, B type) => Build.UIButton(name, parent, type).GetComponent<Button>();

        /// <summary>
        /// Reuses a RectTransform already on the object; adds one only when it is absent.
        /// </summary>
        static RectTransform Rect(GameObject go) => go.GetComponent<RectTransform>() ? go.GetComponent<RectTransform>() : Build.Add<RectTransform>(go);
    }
}
