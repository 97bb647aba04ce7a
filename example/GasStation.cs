// The gas station, east of the places: its pointer, where a vehicle drives in, the marked
// place a car parks on (a collider on the parking layer, shown while a car parks), the parking
// panel (Parking_manager) and the fuel panel that goes into the HUD once the car is parked. The
// same panel's phone version is the calls app's gas station service, whose call asks the station
// for its costs. The player's cars get their controller with four wheels, the rays' start points.
// The pointer's zone (Take_Message with the vehicle, then Take_additional_Message 0), the panels'
// buttons (Button_event -1 back, 0 a full tank, 1 half a tank, 2 the slider's amount) and the
// sliders (Calculate_cost_slider 0 at the station, 1 on the phone) are scene data.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The station's place, which the car parks on; its pointer stands 8 m south.</summary>
        public static readonly Vector3 GasStationPlace = new Vector3(110, 0, 20);

        static void GasStation()
        {
            const string root = "Gas_station";
            foreach (var name in Vehicles) if (Go("Resources/" + name).GetComponent<CarComponents>()) CarController("Resources/" + name);

            var gas = Add<Gas_Station>(root);
            gas.transform.position = GasStationPlace;
            gas.cost_1_Lit = 1.5f;
            gas.pointers = new[] { Point(root + "/Pointer_0", 0, 0, -8) };
            gas.parking_places = new[] { ParkingPlace(root + "/Parking_0", new Vector3(3, 0.2f, 5)) };
            gas.parking_places[0].SetActive(false);
            Marker(gas.gameObject, "Radar_gas");

            var parking = Add<Parking_manager>(root);
            parking.layerMask = 1 << ParkingLayer;
            parking.panel_parking = Add<RectTransform>(root + "/Gas_parking").gameObject;
            parking.anim = Anim(root + "/Gas_parking", "Null");
            parking.image_parking = Img(root + "/Gas_parking/Parking/Fill");
            parking.image_parking_hold = Img(root + "/Gas_parking/Hold/Fill");
            parking.text_hold = Label(root + "/Gas_parking/Text");
            gas.scr_parking_manager = parking;

            // the station's panel and the phone's: a full tank, half a tank, the slider's amount
            string panel = root + "/Panel_fuel", mobile = "Canvas/BigMap/Phone/Calls/Call/" + Services[0];
            gas.ui_panel = Add<RectTransform>(panel);
            var full = new[] { Label(panel + "/Content/Full/Text"), Label(mobile + "/Content/Full/Text") };
            var half = new[] { Label(panel + "/Content/Half/Text"), Label(mobile + "/Content/Half/Text") };
            var tankFull = new[] { Label(panel + "/Tank_full"), Label(mobile + "/Tank_full") };
            var amount = new[] { Label(panel + "/Content/Slider/Text"), Label(mobile + "/Content/Slider/Text") };
            gas.localization_modules = new[]
            {
                Module("Gas_station", Label(panel + "/Title")), Module("Gas_litres"), Module("Gas_amount", amount),
                Module("Gas_full", full), Module("Gas_half", half), Module("Gas_tank_full", tankFull),
                Module("Back", Label(panel + "/Button_back/Text")), Module("Gas_delivery"), Module("Gas_litres_delivered"),
            };
            gas.text_tank_full = tankFull[0];
            gas.text_tank_full_mobile = tankFull[1];
            gas.panel_content = Go(panel + "/Content");
            gas.panel_content_mobile = Go(mobile + "/Content");
            gas.text_cost = new Text[3];
            gas.text_cost_mobile = new Text[3];
            gas.sliders = new Slider[2];
            string[] rows = { "Full", "Half", "Slider" };
            for (int i = 0; i < rows.Length; i++)
            {
                int id = i;
                gas.text_cost[i] = Label(panel + "/Content/" + rows[i] + "/Cost");
                gas.text_cost_mobile[i] = Label(mobile + "/Content/" + rows[i] + "/Cost");
                Add<Button>(panel + "/Content/" + rows[i] + "/Button_buy").onClick.AddListener(() => gas.Button_event(id));
                Add<Button>(mobile + "/Content/" + rows[i] + "/Button_buy").onClick.AddListener(() => gas.Button_event(id));
                if (i < 2) gas.sliders[i] = Add<Slider>((i == 0 ? panel : mobile) + "/Content/Slider");
            }
            for (int i = 0; i < gas.sliders.Length; i++)
            {
                int id = i;
                gas.sliders[i].maxValue = 40;
                gas.sliders[i].onValueChanged.AddListener(v => gas.Calculate_cost_slider(id));
            }
            gas.text_litrs = Label(panel + "/Content/Slider/Litres");
            gas.text_litrs_mobile = Label(mobile + "/Content/Slider/Litres");
            Add<Button>(panel + "/Button_back").onClick.AddListener(() => gas.Button_event(-1));
            Inactive(panel);

            // the phone's call to the station asks for its costs, with the surcharge
            var call = Add<App_call>("Canvas/BigMap/Phone/Calls").call_checks[0];
            call.message_taker = gas.gameObject;
            call.message_name_taker = "Calculate_costs";
        }

        /// <summary>A car's controller: its engine runs, and its four wheels (front left, front
        /// right, rear left, rear right) are where the parking rays start.</summary>
        static void CarController(string car)
        {
            var controller = Add<RCCCarControllerV2>(car);
            controller.engineRunning = true;
            string[] wheels = { "FL", "FR", "RL", "RR" };
            controller.allWheelColliders = new WheelCollider[wheels.Length];
            for (int i = 0; i < wheels.Length; i++)
            {
                controller.allWheelColliders[i] = Add<WheelCollider>(car + "/Wheels/" + wheels[i]);
                controller.allWheelColliders[i].transform.localPosition = new Vector3(i % 2 == 0 ? -0.8f : 0.8f, 0.3f, i < 2 ? 1.3f : -1.3f);
            }
        }
    }
}
