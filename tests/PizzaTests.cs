// The pizza delivery, taken at the pizzeria's job pointer, and the player's carrying
// (IK_Manager) it rests on.
using System.Globalization;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the pizza job in the city through Play commands: entering triggers, pressing the pick-up
/// button, boarding and moving the scooter, and sending the job's Take_Messages. At each step it
/// checks the HUD message, the arrow, the timer, the pay and the experience. TakeJob sets the job
/// level before the city loads and starts the mission at the pizzeria. RideToTheClient puts the
/// pizza in the scooter's box and parks at Stop, and IK_Manager's is_Pick_Up, obj and pick_Up_Point
/// show what the hands hold. Pay checks subtract the starting 200.
/// </summary>
public class PizzaTests
{
    const string Job = "Pizza_delivery(Clone)";
    const string Button = "Canvas/PlayerControl/Button_pick_up";
    const string Stock = "Scooter(Clone)/Box/Stock";

    /// <summary>The city at a job level, the player in the pizzeria, the job taken at its pointer.</summary>
    static Play TakeJob(int level = 0)
    {
        var play = new Play().Start();
        PlayerPrefs.SetInt("Pizza_deliverylvl", level);
        play.City().Do("enter Warps/Pizzeria Player", "wait 0.5", "send Pizzeria(Clone) Take_message Start_mission", "wait 0.1");
        return play;
    }

    /// <summary>Where the scooter must stop: the chosen client stands 3 m past it.</summary>
    static Vector3 Stop(Play play)
    {
        var client = Engine.AllObjects.First(g => g.name == "Male_client_1(Clone)" && g.activeInHierarchy);
        // The stop lies 3 m back along z from the active Male_client_1 clone.
        return client.transform.position - new Vector3(0, 0, 3);
    }

    /// <summary>The seconds the timer shows.</summary>
    static int Seconds(Play play)
    {
        // The second space-separated token of the timer text is mm:ss, so "01:05" gives 65.
        var time = play.Text("Canvas/HUD/Money/Timer/Text").Split(' ')[1].Split(':');
        return int.Parse(time[0]) * 60 + int.Parse(time[1]);
    }

    static void RideToTheClient(Play play)
    {
        var stop = Stop(play);
        // The pizza is picked up at its trigger and the warp point passed. A press at Stock then
        // puts the pizza in the box before the player boards and the scooter moves to the stop.
        play.Do("enter Player Pizza(Clone)", "send " + Button + " Press",
            "exit Pizzeria(Clone)/WarpPoint Player", "enter Pizzeria(Clone)/WarpPoint Player", "wait 0.5",
            "enter Player " + Stock, "send " + Button + " Press", "wait 0.1",
            "send \"Main Camera\" GetInVehicle @Scooter(Clone)", "wait 0.1",
            string.Format(CultureInfo.InvariantCulture, "move Scooter(Clone) {0} 0 {1}", stop.x, stop.z), "wait 1");
    }

    [Fact]
    public void The_pizza_goes_by_scooter_to_the_client_who_pays_for_it_and_the_time_left()
    {
        using var play = TakeJob();
        float distance = Vector3.Distance(Stop(play), play.Obj(Stock).transform.position);
        // At level 0 the timer starts at 60 s plus 0.08 s per metre from the box to the stop, so
        // 100 m gives 68 s; 1.5 s of slack covers time already run.
        Assert.InRange(Seconds(play), 60 + 0.08f * distance - 1.5f, 60 + 0.08f * distance);
        var pizza = play.Obj("Pizza(Clone)");
        Assert.Equal(pizza.transform.position + Vector3.up, play.Obj("Arrow(Clone)").transform.position);
        Assert.Equal("Take the pizza", play.Text("Canvas/HUD/Message/Text"));

        RideToTheClient(play);
        var hands = play.Get<IK_Manager>("Player");
        // After the ride the pizza is still in the box (Count 1) and the hands are empty.
        Assert.Equal(1, play.Get<Obj_stock>(Stock).Count);
        Assert.False(hands.is_Pick_Up);
        Assert.Equal("Take the pizza to the client", play.Text("Canvas/HUD/Message/Text"));

        // Scooter_end sets the player down off the scooter, active and with no parent.
        play.Do("send " + Job + " Take_Messages Scooter_end", "wait 0.1");
        Assert.True(play.Obj("Player").activeSelf);
        Assert.Null(play.Obj("Player").transform.parent);
        Assert.Equal("Take the pizza out of the box", play.Text("Canvas/HUD/Message/Text"));
        play.Do("enter Player " + Stock, "send " + Button + " Press", "wait 0.1");
        // Taking the pizza out parents it to pick_Up_Point and empties Stock.
        Assert.Same(pizza, hands.obj);
        Assert.Same(hands.pick_Up_Point, pizza.transform.parent);
        Assert.Equal(0, play.Get<Obj_stock>(Stock).Count);
        Assert.Equal("Give the pizza to the client", play.Text("Canvas/HUD/Message/Text"));

        int left = Seconds(play);
        play.Do("send " + Job + " Take_Messages Player_end", "wait 2.6");
        // Pay is the level-0 reward of 40 plus half the seconds left, so 50 s left adds 25 on top
        // of it; one second either side allows for timing.
        Assert.InRange(PlayerPrefs.GetInt("player_money") - 200 - 40, (left - 1) / 2, (left + 1) / 2);
        Assert.Equal(15f, PlayerPrefs.GetFloat("Pizza_deliveryexp"));
        // Finishing also writes the aim id that Objectives_manager consumes, adds 15 experience
        // and ends the mission.
        Assert.Equal("0101", PlayerPrefs.GetString("id_complete_aim"));
        Assert.True(play.Obj("Canvas/Congratulation").activeSelf);
        Assert.True(play.Obj("Warps/Hotel").activeSelf);
        Assert.False(play.Cam<UI_element>().isMission);
        Assert.False(hands.is_Pick_Up);
        Assert.Null(GameHost.Find(Job));
    }

    [Fact]
    public void When_the_time_runs_out_the_rider_is_set_down_the_box_emptied_and_nothing_paid()
    {
        using var play = TakeJob();
        RideToTheClient(play);
        play.Do("wait " + (Seconds(play) - 1));
        // Polls for up to 500 × 0.02 s, 10 s in all, until the job object is gone.
        for (int i = 0; i < 500 && GameHost.Find(Job) != null; i++) play.Do("wait 0.02");
        Assert.Null(GameHost.Find(Job));
        // the fail's fade is played once, 0.5 s before the end, not restarted every frame
        var fade = play.Get<Animator>("Canvas/HUD/Warp_image");
        Assert.Equal("Location_very_long", fade.CurrentState);
        Assert.InRange(fade.GetCurrentAnimatorStateInfo(0).normalizedTime, 0.45f, 0.6f);

        var player = play.Obj("Player");
        Assert.True(player.activeSelf);
        Assert.Null(player.transform.parent);
        // On failure the vehicle camera is off, the box is emptied but keeps its Stock tag, and no
        // money is paid.
        Assert.False(play.Cam<VehicleCamera>().enabled);
        Assert.Equal(0, play.Get<Obj_stock>(Stock).Count);
        Assert.Equal("Stock", play.Obj(Stock).tag);
        Assert.Equal(200, PlayerPrefs.GetInt("player_money"));
        Assert.False(play.Cam<UI_element>().isMission);
        Assert.True(play.Obj("Warps/Hotel").activeSelf);
        // Both of the job's radar markers must be removed.
        Assert.DoesNotContain(Engine.AllObjects, g => g.name.StartsWith("Radar_Target___Scooter_end") || g.name.StartsWith("Radar_Target___Player_end"));
    }

    [Theory]
    [InlineData(1, 40)]
    [InlineData(2, 45)]
    [InlineData(3, 50)]
    [InlineData(5, 80)]
    public void The_timer_and_the_reward_follow_the_job_level(int level, int reward)
    {
        using var play = TakeJob(level);
        float distance = Vector3.Distance(Stop(play), play.Obj(Stock).transform.position);
        // The timer loses 8 s per level, so level 2 over 100 m gives 60 - 16 + 8 = 52 s.
        float time = 60 - 8 * level + 0.08f * distance;
        Assert.InRange(Seconds(play), time - 1.5f, time);
        // Delivering straight from the pizzeria, without a ride, still pays the level's reward
        // plus half the time left; the lower bound allows 0.7 s already spent.
        play.Do("enter Player Pizza(Clone)", "send " + Button + " Press", "send " + Job + " Take_Messages Player_end", "wait 2.6");
        Assert.InRange(PlayerPrefs.GetInt("player_money") - 200 - reward, (int)((time - 0.7f) / 2), (int)(time / 2));
    }

    [Fact]
    public void The_job_is_given_at_level_0_only_once_its_demands_are_met_and_with_energy_and_food()
    {
        using var play = new Play().Start().City();
        // The first demand of job 0 is made to need DrLicence0, which is not stored here, so the
        // pizzeria refuses the job and explains why.
        var demand = play.Cam<GameUI>().phone_work_info_elements[0].lvl_demands[0];
        demand.b_licence = true;
        demand.pPrefs_key_licencies = "DrLicence0";
        play.Do("enter Warps/Pizzeria Player", "wait 0.5", "send Pizzeria(Clone) Take_message Start_mission", "wait 0.1");
        Assert.Null(GameHost.Find(Job));
        Assert.Equal("The pizzeria takes you once you meet the job's demands", play.Text("Canvas/HUD/Message/Text"));
        play.Do("wait 5.2");
        Assert.Equal("Message_Disable", play.Get<Animator>("Canvas/HUD/Message").CurrentState);

        demand.b_licence = false;
        // With the demands met but energy at 0.1 the job is still refused; at 0.9 it starts and
        // the pointer hides.
        Needs.amount_energy = 0.1f;
        play.Do("send Pizzeria(Clone) Take_message Start_mission", "wait 0.1");
        Assert.Null(GameHost.Find(Job));
        Assert.False(play.Cam<UI_element>().isMission);

        Needs.amount_energy = 0.9f;
        play.Do("send Pizzeria(Clone) Take_message Start_mission", "wait 0.1");
        Assert.NotNull(GameHost.Find(Job));
        Assert.True(play.Cam<UI_element>().isMission);
        Assert.False(play.Obj("Pizzeria(Clone)/Pointer_job").activeSelf);
    }

    [Fact]
    public void The_hands_take_only_what_is_within_reach_and_let_go_where_the_player_stands()
    {
        using var play = TakeJob();
        var hands = play.Get<IK_Manager>("Player");
        var pizza = play.Obj("Pizza(Clone)");
        // Up_Down with nothing in reach takes nothing and shows no button.
        play.Do("send Player Up_Down", "wait 0.1");
        Assert.False(hands.is_Pick_Up);
        Assert.False(play.Obj(Button).activeSelf);

        // The pick-up button shows only while the player stands in the pizza's trigger.
        play.Do("enter Player Pizza(Clone)");
        Assert.True(play.Obj(Button).activeSelf);
        play.Do("exit Player Pizza(Clone)", "send Player Up_Down", "wait 0.1");
        Assert.False(play.Obj(Button).activeSelf);
        Assert.False(hands.is_Pick_Up);
        Assert.Equal("Take the pizza", play.Text("Canvas/HUD/Message/Text"));

        play.Do("enter Player Pizza(Clone)", "send Player Up_Down", "wait 0.1");
        Assert.Equal("Put the pizza in the scooter's box", play.Text("Canvas/HUD/Message/Text"));
        // Button_Down drops the pizza where the player stands: it loses its parent, its physics
        // turn on, and the message and arrow return to the pick-up step.
        play.Do("send Player Button_Down", "wait 0.1");
        Assert.Null(pizza.transform.parent);
        Assert.False(pizza.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal("Take the pizza", play.Text("Canvas/HUD/Message/Text"));
        Assert.Equal(pizza.transform.position + Vector3.up, play.Obj("Arrow(Clone)").transform.position);
    }

    [Fact]
    public void A_scooter_already_loaded_sends_the_player_straight_to_it()
    {
        using var play = new Play().Start().City();
        // With a pizza already in the box the job starts at the scooter step, with the arrow 3 m
        // above the scooter.
        play.Get<Obj_stock>(Stock).Count = 1;
        play.Do("enter Warps/Pizzeria Player", "wait 0.5", "send Pizzeria(Clone) Take_message Start_mission", "wait 0.1");
        Assert.Equal("Get on the scooter", play.Text("Canvas/HUD/Message/Text"));
        Assert.Equal(play.Obj("Scooter(Clone)").transform.position + 3 * Vector3.up, play.Obj("Arrow(Clone)").transform.position);
    }
}
