/*
 * Forwards an int from a UI event to the method named by name_taker on massage_taker, through
 * Unity's SendMessage.
 */
using UnityEngine;

public class Message_repeater : MonoBehaviour {

	public GameObject massage_taker;
	public string name_taker;

	public void SendMessage_Int(int i)
	{
		massage_taker.SendMessage(name_taker, i);
	}
}
