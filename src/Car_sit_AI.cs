/*
 * Moves a character into and out of a car seat as a frame-by-frame state machine that Update runs
 * while gettingOnCar is set. Sit_transition_right must run first, because it supplies the car and
 * its right-side handle and seat points. The entry part walks to the handle, plays the door and
 * seating clips, and pauses itself after the RollDoor step. Out_Transition only raises the flag
 * again, so the same switch carries on from that pause through the exit clips and back to Idle.
 * Each step waits for the current Animator clip to finish, writes the next CarStatus value and
 * restarts the clip from time zero.
 */
using UnityEngine;

public class Car_sit_AI : MonoBehaviour
{
    PlayerCarStatus ai_status;
    /// <summary>
    /// Gates GetinCar: Update runs the state machine only while this is true, and the RollDoor and
    /// CloseDoor steps clear it.
    /// </summary>
    bool gettingOnCar;
    Animator anim;
    CarComponents carComponents;
    Transform handleTrigger;
    Transform sitPoint;
    /// <summary>
    /// When false, the RollDoor step moves the character to the car's left-side seat and handle
    /// points.
    /// </summary>
    public bool isTaxi_passager = true;//если пассажир
    void Start()
    {
        if (!anim)
        {
            anim = GetComponent<Animator>();
        }
    }

    void Update()
    {
       
        if (gettingOnCar)
        {
            GetinCar();
        }
    }

    public void Sit_transition_right(CarComponents _carComponents)
    {
        if (!anim)
        {
            anim = GetComponent<Animator>();
        }
        gettingOnCar = true;
        // The Idle step reads this flag to choose the right-side driving clip, and RollDoor clears
        // it for a non-passenger.
        anim.SetBool("IsRight_side_Vehicle", true);
       

        // Restarts the sequence from Idle, even if an earlier entry or exit was part way through.
        ai_status = PlayerCarStatus.Idle;
        carComponents = _carComponents;
        sitPoint = _carComponents.sitPoint_right;
        handleTrigger = _carComponents.handleTrigger_right;
    }
   
    
    //Выход из авто
    public void Out_Transition()
    {
        // Leaves ai_status as it is, so the sequence resumes at Sit, the step after RollDoor, once
        // an entry has reached that point.
        gettingOnCar = true;
    }

    void GetinCar()
    {
        // Each ai_status++ moves to the next PlayerCarStatus value, so the flow from case to case
        // relies on the enum's declared order matching the order listed here.
        switch (ai_status)
        {
            case PlayerCarStatus.Idle:
                // The collider stays off for the whole sequence and is only turned back on at the
                // end of CloseDoor.
                GetComponent<CapsuleCollider>().enabled = false;
                // Parented to the car's main seat point, not the side-specific one, so the
                // character moves with the car.
                transform.parent = carComponents.sitPoint.transform;
                // Walks at 3 units/s and turns at 250 degrees/s; for example, a handle 1.5 units
                // away takes 0.5 s to reach.
                transform.position = Vector3.MoveTowards(transform.position, handleTrigger.position, Time.deltaTime * 3.0f);
                transform.rotation = Quaternion.RotateTowards(transform.rotation, handleTrigger.rotation, Time.deltaTime * 250.0f);

                // MoveTowards and RotateTowards land exactly on their targets, so these equality
                // checks succeed once both targets are reached.
                if (transform.position == handleTrigger.position && transform.rotation == handleTrigger.rotation)
                {
                    // Restarts the state from its beginning so that the normalizedTime >= 1 checks
                    // in later steps measure the new clip.
                    anim.ForceStateNormalizedTime(0.0f);
                    anim.SetFloat("CarStatus", 1f);
                    anim.SetBool("DriveCar", true);
                    if (anim.GetBool("IsRight_side_Vehicle"))
                    {
                        anim.Play("Drive Car Right", 0);
                    }
                    else
                    {
                        anim.Play("Drive Car", 0);
                    }
                    DriveVehicle.ASource_car[0].Play();
                    ai_status++;
                }
                break;

            case PlayerCarStatus.OpenDoor:

                // normalizedTime reaches 1 when the clip has played through once.
                if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
                {
                    anim.SetFloat("CarStatus", 2f);
                    anim.ForceStateNormalizedTime(0.0f);
                    ai_status++;
                }
                break;

            case PlayerCarStatus.inCar:
                // Cleared every frame during this step.
                carComponents.driving = false;
                if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
                {
                    anim.SetFloat("CarStatus", 3f);
                    anim.ForceStateNormalizedTime(0.0f);
                    ai_status++;
                }
                else if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.3f)
                {
                    // Past 30% of the clip the character slides to the seat point; before that it
                    // only turns its local rotation toward the parent's at 500 degrees/s.
                    transform.position = Vector3.MoveTowards(transform.position, sitPoint.position, Time.deltaTime * 3.0f);
                    transform.rotation = Quaternion.RotateTowards(transform.rotation, sitPoint.rotation, Time.deltaTime * 250.0f);
                }
                else
                {
                    transform.localRotation = Quaternion.RotateTowards(transform.localRotation, Quaternion.Euler(0.0f, 0.0f, 0.0f), Time.deltaTime * 500.0f);
                }
                break;

            case PlayerCarStatus.RollDoor:
                if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
                {

                    // A driver switches to the car's left-side seat and handle and snaps there, so
                    // the later exit uses those points; a passenger keeps the right-side ones.
                    if(!isTaxi_passager)
                    {
                        anim.SetBool("IsRight_side_Vehicle", false);
                        sitPoint = carComponents.sitPoint;
                        handleTrigger = carComponents.handleTrigger;

                        transform.position = sitPoint.position;
                        transform.rotation = sitPoint.rotation;
                    }
                    anim.SetFloat("CarStatus", 4f);
                    anim.ForceStateNormalizedTime(0.0f);

                    DriveVehicle.ASource_car[1].Play();
                    // Stops the state machine with ai_status left at Sit until Out_Transition is
                    // called.
                    gettingOnCar = false;
                    ai_status++;
                }
                break;

            case PlayerCarStatus.Sit:
                if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
                {
                    anim.ForceStateNormalizedTime(0.0f);
                    anim.SetFloat("CarStatus", 5f);

                    DriveVehicle.ASource_car[0].Play();
                    ai_status++;
                }
               
                break;

            case PlayerCarStatus.OutCar:
                if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
                {
                    anim.SetFloat("CarStatus", 6f);
                    anim.ForceStateNormalizedTime(0.0f);
                    ai_status++;
                }
                else if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.3f)
                {
                    // From 30% of the exit clip the character slides back to the handle point,
                    // which is the left-side one for a driver after RollDoor.
                    transform.position = Vector3.MoveTowards(transform.position, handleTrigger.position, Time.deltaTime * 3.0f);
                    transform.rotation = Quaternion.RotateTowards(transform.rotation, handleTrigger.rotation, Time.deltaTime * 250.0f);
                    
                }
                break;

            case PlayerCarStatus.CloseDoor:
                // Releases the character at half the clip; between 20% and 50% it only clears
                // DriveCar so the Animator can leave the driving state.
                if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.5f)
                {
                    gettingOnCar = false;
                    transform.parent = null;
                    DriveVehicle.ASource_car[1].Play();
                    // Keeps only the yaw so the character stands upright after being unparented
                    // from a possibly tilted car.
                    transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
                    // Back to Idle, so a later Sit_transition_right starts a fresh entry.
                    ai_status = PlayerCarStatus.Idle;
                    anim.SetBool("DriveCar", false);
                    GetComponent<CapsuleCollider>().enabled = true;
                }
                else if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.2f)
                {

                    anim.SetBool("DriveCar", false);
                }
                break;
        }
    }

}
