// The intro (Mission_0) and the first mission (Mission_1), loaded by the story manager.
using UnityEngine;
using Xunit;

public class StoryTests
{
    /// <summary>
    /// The current room is read from UI_element.temp_room on the main camera at each call, so it
    /// always reflects the room the latest warp created.
    /// </summary>
    static GameObject Room() { return Camera.main.GetComponent<UI_element>().temp_room; }

    [Fact]
    public void Mission_0_runs_from_the_briefing_to_the_next_mission()
    {
        using var play = new Play().Start();
        // Story_mission is written before the city loads, so the story manager starts Mission_0.
        PlayerPrefs.SetInt("Story_mission", 0);
        play.City();
        Assert.Equal(11f, UI_element.time_world_h); // set to 10:59, and the minute has passed
        Assert.True(UI_element.time_world_m < 1);
        Assert.Equal("Hey, you made it! Welcome to our little city.", play.Text("Canvas/HUD/Talking/Text"));
        // Five presses of B step through the briefing talk, after which the HUD message gives the
        // first objective.
        play.Do("key B", "key B", "key B", "key B", "key B", "wait 0.1");
        Assert.Equal("Get into the taxi", play.Text("Canvas/HUD/Message/Text"));

        var taxi = play.Obj("car_5(Clone)");
        var start = taxi.transform.position;
        play.Do("send \"Main Camera\" GetInVehicle @car_5(Clone)", "wait 2");
        // More than 5 units of forward movement along z within 2 s shows the taxi drives off once
        // the player is inside.
        Assert.True(taxi.transform.position.z > start.z + 5, "the taxi drives forward");
        play.Do("wait 3");
        // Three seconds later the ride is over and the player object is active again.
        Assert.True(play.Obj("Player").activeSelf);
        Assert.Equal("Go into the driving school", play.Text("Canvas/HUD/Message/Text"));

        play.Do("enter Warps/Driving_school Player", "wait 0.5");
        // Entering the school warp creates a room, so Room() returns it from then on.
        Assert.NotNull(Room());
        Assert.Equal("Look around the driving school", play.Text("Canvas/HUD/Message/Text"));
        play.Do("move Player 45 1000 -31", "wait 0.1"); // 2.5 m on from the school's entry pointer, which lights up
        Assert.True(Room().transform.Find("pointer_exam_on").gameObject.activeSelf);
        Assert.Equal("Come out of the driving school", play.Text("Canvas/HUD/Message/Text"));
        // out of the school through the scooter exam it sells: the exam place takes the room's place
        play.Do("send Driving_school(Clone) Take_Message lecences", "send Driving_school(Clone) Change_licence 0",
            "send Driving_school(Clone) Button_event 1", "wait 0.5", "enter Driving_school(Clone)/Exam_door Player", "wait 0.5");
        // The == check is used because the destroyed school room must compare equal to null
        // through Unity's operator.
        Assert.True(GameObject.Find("Driving_school(Clone)") == null);
        Assert.Equal("Get on a vehicle", play.Text("Canvas/HUD/Message/Text"));

        play.Do("send \"Main Camera\" GetInVehicle @Exam_scooter(Clone)", "wait 0.1");
        // Getting on the exam scooter sets Story_mission to 1 within 0.1 s, and after another 1.1
        // s Mission_1 has replaced Mission_0.
        Assert.Equal(1, PlayerPrefs.GetInt("Story_mission"));
        play.Do("wait 1.1");
        Assert.True(GameObject.Find("Mission_1(Clone)") != null);
        Assert.True(GameObject.Find("Mission_0(Clone)") == null);
    }

    [Fact]
    public void Mission_0_talk_is_cut_short_only_during_the_briefing()
    {
        using var play = new Play().Start();
        PlayerPrefs.SetInt("Story_mission", 0);
        play.City();
        // One press of B moves the talk to its second line; the skip button then jumps to the
        // third.
        play.Do("key B", "wait 0.2");
        Assert.Equal("Life here is simple: work, earn money and make your dreams come true.", play.Text("Canvas/HUD/Talking/Text"));
        play.Do("send Canvas/HUD/Talking/Button_skip Press", "wait 0.1");
        Assert.Equal("Keep an eye on your food, energy and mood.", play.Text("Canvas/HUD/Talking/Text"));
        // Waiting 18.5 s lets the rest of the talk run out, which brings up the taxi objective.
        play.Do("wait 18.5");
        Assert.Equal("Get into the taxi", play.Text("Canvas/HUD/Message/Text"));
        // Once the briefing is over, B no longer changes the objective text.
        play.Do("key B", "wait 0.1");
        Assert.Equal("Get into the taxi", play.Text("Canvas/HUD/Message/Text"));
    }

    [Fact]
    public void Mission_1_waits_for_the_sms_then_hands_the_pizza_to_the_friend()
    {
        using var play = new Play().Start();
        PlayerPrefs.SetInt("Story_mission", 1);
        play.City().Do("wait 1");
        // One second into Mission_1 the sms_0 flag is 1; it only becomes 2 once the message has
        // been read.
        Assert.Equal(1, PlayerPrefs.GetInt("sms_0"));
        play.Do("wait 3");
        Assert.Null(play.Obj("Canvas/MiniMap/Objectives").GetComponent<UnityEngine.UI.Text>());
        // Until the message is read, the objectives text is absent and the controls stay hidden.
        Assert.True(play.Cam<GameUI>().isHide_Controls, "no message read yet");

        play.Do("send \"Main Camera\" Button_ShowBigMap", "send \"Main Camera\" Button_phone 5");
        // The sms panel is switched on directly between the two map presses; closing the map with
        // it open is what counts as reading the message, taking sms_0 from 1 to 2.
        play.Cam<GameUI>().panels.phone_sms.SetActive(true);
        play.Do("wait 0.1", "send \"Main Camera\" Button_ShowBigMap");
        Assert.Equal(2, PlayerPrefs.GetInt("sms_0"));
        Assert.Equal("Take the taxi to the pizzeria", play.Text("Canvas/HUD/Message/Text"));

        play.Do("send \"Main Camera\" GetInVehicle @car_5(Clone)", "wait 4.5");
        // The taxi ride to the pizzeria takes under 4.5 s, after which the player is active again.
        Assert.True(play.Obj("Player").activeSelf);
        play.Do("key B", "wait 20");
        Assert.Equal("Follow your friend into the pizzeria", play.Text("Canvas/HUD/Message/Text"));

        play.Do("enter Warps/Pizzeria Player", "wait 0.5");
        var pizzeria = Room().GetComponent<Pizzeria>();
        // Warping into the pizzeria spawns the Pizza object the mission hands over.
        Assert.True(GameObject.Find("Pizza(Clone)") != null);
        play.Do("send Mission_1(Clone) Take_Message take_pizza", "wait 1.5");
        var friend = play.Obj("Mission_1(Clone)/Friend").GetComponent<IK_Manager_AI>();
        // Within 1.5 s of take_pizza the friend is holding the pizza.
        Assert.Equal("Pizza(Clone)", friend.obj_in_hands.name);

        play.Do("wait 40");
        // About 40 s later the mission ends: Story_mission reaches 2, the congratulation screen
        // opens, the pizzeria's second pointer lights and Mission_1 is destroyed.
        Assert.Equal(2, PlayerPrefs.GetInt("Story_mission"));
        Assert.True(play.Obj("Canvas/Congratulation").activeSelf);
        Assert.True(pizzeria.pointers[1].activeSelf);
        Assert.True(GameObject.Find("Mission_1(Clone)") == null);
    }
}
