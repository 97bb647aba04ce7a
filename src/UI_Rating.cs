/*
 * Rating dialog. The stars start empty and the OK button hidden; picking a rating fills the stars
 * and shows OK. Applying stores "isRating" as 1, opens the store page only for ratings of 4 or
 * more, and saves state 3 through an SMS component on the same object. ButtonFinish destroys the
 * dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Rating : MonoBehaviour {
    
    public GameObject ButtonOK;

    public Image[] Stars = new Image[5];

    private float fill_Rate;

	void Start () {
		for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].fillAmount = 0;
        }

        ButtonOK.SetActive(false);
	}

    public void ButtonApply()
    {
        PlayerPrefs.SetInt("isRating", 1);
        // Ratings of 4 and 5 open the store page; lower ratings only record that a rating was
        // given.
        if (fill_Rate >= 4)
            Application.OpenURL("market://details?id=com.examplestudio.game");
        OnlyFor_Big_City_Life();
    }

    public void ButtonFinish()
    {
        Destroy(gameObject);
    }

    public void Button_Stars(int rating)
    {
        ButtonOK.SetActive(true);
        fill_Rate = rating;
        // Each star clamps its own fill to 0..1, so rating=3 fills the first three and empties the
        // rest.
        Stars[0].fillAmount = fill_Rate;
        Stars[1].fillAmount = fill_Rate - 1;
        Stars[2].fillAmount = fill_Rate - 2;
        Stars[3].fillAmount = fill_Rate - 3;
        Stars[4].fillAmount = fill_Rate - 4;
    }

    void OnlyFor_Big_City_Life()
    {
        GetComponent<SMS>().Save_state(3);
    }
}
