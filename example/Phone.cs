// The phone's apps in the city scene: the icons' buttons, the rating prompt beside the 5th SMS
// and the calls app with its list of services.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The services of the calls app, by call id.</summary>
        public static readonly string[] Services = { "Gas_station", "Realtor" };

        static void PhoneApps(GameUI gameUI, string phone)
        {
            // the icons: a tab GameUI opens by its Button_phone id, or an app its button shows
            var p = gameUI.panels;
            string[] tabs = { "Map", "Works", "Licences", "Stats", "Store", "Rate" };
            int[] ids = { 0, 1, 2, 3, -3, 4 };
            for (int i = 0; i < tabs.Length; i++)
            {
                int id = ids[i];
                Add<Button>(phone + "/Icons/" + tabs[i]).onClick.AddListener(() => gameUI.Button_phone(id));
            }
            string[] apps = { "Buildings", "SMS", "Bank", "Calls" };
            GameObject[] panels = { p.phone_buildings, p.phone_sms, p.phone_bank, p.phone_calls };
            for (int i = 0; i < apps.Length; i++)
            {
                var panel = panels[i];
                Add<Button>(phone + "/Icons/" + apps[i]).onClick.AddListener(() => { p.phone_icons.gameObject.SetActive(false); panel.SetActive(true); });
            }

            // the rating prompt is the 5th SMS
            string sms4 = phone + "/SMS/SMS_4";
            var rating = Add<UI_Rating>(sms4);
            rating.ButtonOK = Go(sms4 + "/ButtonOK");
            rating.Stars = new Image[5];
            for (int i = 0; i < 5; i++) rating.Stars[i] = Img(sms4 + "/Stars/Star_" + i);

            // the calls app: the list, the call screen, and each service's panel behind its call
            string calls = phone + "/Calls";
            var app = Add<App_call>(calls);
            app.panel_head = Go(calls + "/Head");
            app.panel_content_calls = Go(calls + "/Content");
            app.panel_call = Go(calls + "/Call");
            app.image_call = Img(calls + "/Call/Image");
            app.text_name_talker = Label(calls + "/Call/Name");
            app.text_call_time = Inactive(Label(calls + "/Call/Time"));
            Add<Button>(calls + "/Call/Button_end").onClick.AddListener(app.Button_end_call);
            app.text_advice = p.text_phone_advise;
            app.aSource = Add<AudioSource>(calls);
            int n = Services.Length;
            app.images_callers = new Image[n];
            app.text_callers = new Text[n];
            app.call_services = new GameObject[n];
            app.call_checks = Serialization.NewArray<App_call.Call_Checks>(n);
            var modules = new Localization_module[n + 1];
            for (int i = 0; i < n; i++)
            {
                string row = calls + "/Content/" + Services[i];
                app.images_callers[i] = Img(row + "/Icon");
                app.images_callers[i].sprite = Art("Call_" + Services[i]);
                app.text_callers[i] = Label(row + "/Name");
                modules[i] = Module("Call_" + Services[i], app.text_callers[i]);
                var relay = Add<Message_repeater>(row);
                relay.massage_taker = app.gameObject;
                relay.name_taker = "Call";
                app.call_services[i] = Inactive(calls + "/Call/" + Services[i]);
            }
            // the fuel is brought to the player's car
            app.call_checks[0].isSitInCar = true;
            modules[n] = Module("Phone_Calls", Label(calls + "/Head/Text"));
            Add<Text_localizator>(calls).localization_modules = modules;
            Inactive(calls + "/Call");
        }
    }
}
