using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One arrest at a time. A requester (an officer, isTicket_person) holds its target's
/// Ticket_system in tickets[0] and, within reach, asks it for the ticket every frame with its own
/// id_Ticket. The target grants the ticket to one requester, whose isCan_interaction it sets; no
/// other gets it until the holder gives it up (clears its isCan_interaction on walking away) or is
/// gone. isCanVoice_interaction lets a requester call out to its target.
/// </summary>
public class Ticket_system : MonoBehaviour
{
    public bool isTicket_person;
    public bool isCanVoice_interaction = true;
    [HideInInspector] public bool isCan_interaction;
    [HideInInspector] public int id_Ticket;
    public List<Ticket_system> tickets = new List<Ticket_system>();

    Ticket_system holder;

    void Awake()
    {
        // Each requester's id is its own, so that two clones of one officer are told apart.
        id_Ticket = GetInstanceID();
    }

    public void Take_Ticket_Request(int id)
    {
        if (holder && holder.isCan_interaction)
        {
            return;
        }
        holder = null;
        foreach (Ticket_system requester in FindObjectsOfType<Ticket_system>())
        {
            if (requester.isTicket_person && requester.id_Ticket == id)
            {
                holder = requester;
                holder.isCan_interaction = true;
                return;
            }
        }
    }
}
