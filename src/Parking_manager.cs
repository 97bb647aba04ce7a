/*
 * Tracks whether a vehicle stands inside a parking spot by casting rays down from given points,
 * and drives a progress panel. SetRayPoints must run before Update_parking, because it sets the
 * ray points and the hit buffer. Each call to Update_parking counts hits. If only some points hit,
 * the fill eases toward the hit fraction and the hold timer resets. If all points hit, a 3-second
 * hold runs, after which the panel hides and the method returns false; otherwise it returns true.
 * Start loads the localized labels and moves the panel under the money text's parent.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class Parking_manager : MonoBehaviour
{
    bool isWork;
    public LayerMask layerMask;
    Transform[] raycastPoint;
    [HideInInspector]
    public int hit_count;
    RaycastHit[] hits;
    [Header("---Sources---")]
    public Image image_parking;
    public Image image_parking_hold;
    public Text text_hold;
    public GameObject panel_parking;
    public Animator anim;
    string name_hold;
    string name_complete;
    GameObject parking;
    GameObject parking_hold;
    float timer;
    UI_element scr_UI_element;

    public void Start()
    {
        name_hold = LanguageManager.Instance.GetTextValue("Hold");
        name_complete = LanguageManager.Instance.GetTextValue("Completed");
        panel_parking.SetActive(false);

        parking = image_parking.transform.parent.gameObject;
        parking_hold = image_parking_hold.transform.parent.gameObject;
        scr_UI_element = Camera.main.GetComponent<UI_element>();

        panel_parking.transform.SetParent(scr_UI_element.text_player_money.transform.parent);
        panel_parking.transform.localScale = new Vector3(1, 1, 1);
        // Places the panel 156 units below its parent anchor.
        panel_parking.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -156);
    }

    public void SetRayPoints(Transform[] _raycastPoint )
    {
        raycastPoint = _raycastPoint;
        hits = new RaycastHit[raycastPoint.Length];
        image_parking.fillAmount = 0;
        image_parking_hold.fillAmount = 0;
    }
    public bool Update_parking()
    {
        
        hit_count = 0;
        for (int i = 0; i < raycastPoint.Length; i++)
        { 
            // Each ray reaches 5 units straight down and only hits layers in layerMask.
            if (Physics.Raycast(raycastPoint[i].position, Vector3.down, out hits[i], 5, layerMask))
            {
                hit_count++;
            }
        }
        // hits has one slot per ray point, so this means every point hit.
        if (hit_count == hits.Length)
        {
            // After 3 seconds of full coverage, parking counts as done; timer stays at 3 or more,
            // so later calls keep returning false while all points hit.
            if (timer >= 3)
            {
                text_hold.text = name_complete;
                anim.Play("Null");

                if (parking.activeSelf)
                {
                    parking.SetActive(false);
                }
                if (parking_hold.activeSelf)
                {
                    parking_hold.SetActive(false);
                }
                if (panel_parking.activeSelf) {
                    panel_parking.SetActive(false);
                }
                isWork = false;
            }
            else
            {
                image_parking.fillAmount = 1;
                text_hold.text = name_hold;
                anim.Play("Blink");
                if (!parking.activeSelf)
                {
                    parking.SetActive(true);
                }
                if (!parking_hold.activeSelf)
                {
                    parking_hold.SetActive(true);
                }
                if (!panel_parking.activeSelf) {
                    panel_parking.SetActive(true);
                }
                timer += Time.deltaTime;
                // For example, 1.5 seconds gives a hold fill of 0.5.
                image_parking_hold.fillAmount = (timer/3);
                isWork = true;
            }
        }
        else
        {
            // With 4 points and 3 hits the target is 0.75; a fill of 0.5 and deltaTime 0.02 moves
            // to 0.5 + 0.25 × 0.04 = 0.51, so the bar eases toward the target over several frames.
            image_parking.fillAmount = Mathf.Lerp(image_parking.fillAmount, 1.0f / (raycastPoint.Length) * hit_count, Time.deltaTime * 2);
            // A fill of 0.51 shows "51 %".
            text_hold.text = (int)(image_parking.fillAmount * 100) + " %";
            if (anim.gameObject.activeInHierarchy) {
                anim.Play("Null");
            }
            if (!parking.activeSelf)
            {
                parking.SetActive(true);
            }
            if (parking_hold.activeSelf)
            {
                parking_hold.SetActive(false);
            }
            // Losing any point resets the hold, so the 3 seconds must run without a break.
            timer = 0;
            image_parking_hold.fillAmount = 0;
            // The panel hides once the fill has faded to 0.01 or less.
            if (image_parking.fillAmount <= 0.01f) {
                if (panel_parking.activeSelf) {
                    panel_parking.SetActive(false);
                }
            }
            else {
                if (!panel_parking.activeSelf) {
                    panel_parking.SetActive(true);
                }
            }
            isWork = true;
        }
        return isWork;
    }


    public void Hide_parking_panel() {
        anim.Play("Null");
        if (parking.activeSelf) {
            parking.SetActive(false);
        }
        if (parking_hold.activeSelf) {
            parking_hold.SetActive(false);
        }
        if (panel_parking.activeSelf) {
            panel_parking.SetActive(false);
        }
        isWork = false;
    }
}
