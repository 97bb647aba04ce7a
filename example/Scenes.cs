// The scenes, built as the editor would have saved them: objects, components and the
// references between them. No game rule lives here.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The address of the ad server stand-in's myAds folder, set by the host.</summary>
        public static string AdsServer = "";

        /// <summary>
        /// Every child of Resources.Holder is removed with DestroyImmediate, so they are gone as
        /// soon as this loop ends rather than at the end of the frame. The switch below then starts
        /// from an empty holder.
        /// </summary>
        public static void Build(string name)
        {
            // the prefabs of the scene before are gone with it; this scene makes its own
            foreach (Transform prefab in Resources.Holder) UnityEngine.Object.DestroyImmediate(prefab.gameObject);
            // Only "Menu" and "SmallCityTouch" build content. Any other name, null included, falls
            // to default and gets just a tagged main camera.
            switch (name)
            {
                case "Menu": Menu(); break;
                case "SmallCityTouch": City(); break;
                default: MainCamera(); break;
            }
        }

        /// <summary>The object at a path, made with its parents where they are missing.</summary>
        public static GameObject Go(string path, params Type[] components)
        {
            // The first part is matched only against root objects, and FirstOrDefault takes the
            // first root with that name. For example, "Canvas/Panel_icons" finds or makes the root
            // "Canvas", then walks to its child.
            var parts = path.Split('/');
            GameObject go = Engine.AllObjects.FirstOrDefault(g => g.transform.parent == null && g.name == parts[0]) ?? new GameObject(parts[0]);
            for (int i = 1; i < parts.Length; i++)
            {
                // Transform.Find with a single name looks only at direct children, and it also
                // finds inactive ones. A child missing here is created with SetParent(..., false),
                // so it keeps a zero local position under its parent.
                var t = go.transform.Find(parts[i]);
                if (t == null) { var child = new GameObject(parts[i]); child.transform.SetParent(go.transform, false); t = child.transform; }
                go = t.gameObject;
            }
            // Each type is added only when the object lacks it, so calling Go again with the same
            // types never adds a second copy.
            foreach (var type in components) if (!go.GetComponent(type)) go.AddComponent(type);
            return go;
        }

        public static T Add<T>(string path) where T : Component
        {
            var go = Go(path);
            // An existing component is returned as it is. Calling Label twice on one path
            // therefore reuses the same Text and only overwrites its text.
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        /// <summary>
        /// Only the object itself is deactivated. Later Go calls on paths below it still reach its
        /// children.
        /// </summary>
        public static GameObject Inactive(string path) { var go = Go(path); go.SetActive(false); return go; }

        /// <summary>
        /// The default "" means every call resets the text, even on a reused Text.
        /// </summary>
        public static Text Label(string path, string text = "") { var t = Add<Text>(path); t.text = text; return t; }

        /// <summary>A localization module as the inspector holds it: a key and its texts.</summary>
        public static Localization_module Module(string key, params Text[] targets)
        {
            // The key and targets are assigned after InitFields, so whatever InitFields sets,
            // these two keep the given values. With no targets, params gives an empty array and
            // the module carries only its key.
            var m = new Localization_module();
            Serialization.InitFields(m);
            m.key_localization = key;
            m.text_target = targets;
            return m;
        }

        static Camera MainCamera()
        {
            var cam = Go("Main Camera", typeof(Camera), typeof(AudioListener));
            // The tag is what lets Camera.main find this camera.
            cam.tag = "MainCamera";
            return cam.GetComponent<Camera>();
        }

        static void Menu()
        {
            var cam = MainCamera();
            var anim = Add<Animator>("Canvas/Anim_start");
            anim.enabled = false;
            // Main_Menu goes on the camera's own object and is given the animator, which has been
            // disabled just above.
            var menu = cam.gameObject.AddComponent<Main_Menu>();
            menu.anim_start = anim;
            menu.panel_icons = Go("Canvas/Panel_icons");
            // The options panel starts hidden while the icons panel stays active.
            menu.panel_options = Inactive("Canvas/Panel_options");
            menu.localization_modules = new[]
            {
                Module("Play", Label("Canvas/Panel_icons/Button_play/Text")),
                Module("Options", Label("Canvas/Panel_icons/Button_options/Text")),
            };

            var options = Add<Options>("Canvas/Panel_options");
            options.image_sound = Add<Image>("Canvas/Panel_options/Button_sound/Image_sound");
            options.panel_image_sound = Go("Canvas/Panel_options/Button_sound/Panel_image_sound");
            options.text_id_language = Label("Canvas/Panel_options/Button_language/Text");
            options.slider_traffic_dencity = Add<Slider>("Canvas/Panel_options/Slider_traffic");
            // The slider's new value v is dropped; Button_Trafic_dencity is called with no
            // argument on each change.
            options.slider_traffic_dencity.onValueChanged.AddListener(v => options.Button_Trafic_dencity());
            options.localization_modules = new[]
            {
                Module("Language_name"),
                Module("Sound", Label("Canvas/Panel_options/Button_sound/Text")),
                Module("Traffic_density", Label("Canvas/Panel_options/Slider_traffic/Text")),
                Module("Privacy_settings", Label("Canvas/Panel_options/Button_ads/Text")),
                Module("Back", Label("Canvas/Panel_options/Button_back/Text")),
            };

            var gdpr = Add<GDPRPolicy>("Canvas/GDPR");
            gdpr.PanelPrivacyPolicy = Inactive("Canvas/GDPR/PanelPrivacyPolicy");
            gdpr.FormAds = Go("Canvas/GDPR/PanelPrivacyPolicy/FormAds");
            gdpr.FormGDPR = Go("Canvas/GDPR/PanelPrivacyPolicy/FormGDPR");
            gdpr.ButtonBack = Go("Canvas/GDPR/PanelPrivacyPolicy/FormGDPR/ButtonBack");
            // The GDPR texts are held by a Text_localizator on the GDPR object itself, not by
            // GDPRPolicy.
            Add<Text_localizator>("Canvas/GDPR").localization_modules = new[]
            {
                Module("Ads_consent", Label("Canvas/GDPR/PanelPrivacyPolicy/FormAds/Text")),
                Module("Positive", Label("Canvas/GDPR/PanelPrivacyPolicy/FormAds/ButtonPositive/Text")),
                Module("Negative", Label("Canvas/GDPR/PanelPrivacyPolicy/FormAds/ButtonNegative/Text")),
                Module("GDPR_text", Label("Canvas/GDPR/PanelPrivacyPolicy/FormGDPR/Text")),
                Module("Accept", Label("Canvas/GDPR/PanelPrivacyPolicy/FormGDPR/ButtonAccept/Text")),
                Module("Back", Label("Canvas/GDPR/PanelPrivacyPolicy/FormGDPR/ButtonBack/Text")),
            };

            var ads = Add<AdsMyGames>("Canvas/Banner");
            ads.PanelBaner = Inactive("Canvas/Banner/PanelBaner");
            ads.imageBanerAds = Add<Image>("Canvas/Banner/PanelBaner/Image_baner");
            ads.comGame = "com.examplestudio.game";
            // AdsServer is read when the menu is built, so the host has to set it before
            // Build("Menu"). Changing it later does not reach a banner already built.
            ads.serverAds = AdsServer;
        }
    }
}
