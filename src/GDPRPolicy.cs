/*
 * Shows a privacy panel driven by two PlayerPrefs flags that Update reads every frame. The button
 * handlers only write the flags, and the next frame redraws the forms. A stored acceptedAds of 0
 * opens the panel on the ads form, a nonzero ads value with acceptedGDPR 0 opens it on the GDPR
 * form, and both nonzero close it.
 */
using UnityEngine;

public class GDPRPolicy : MonoBehaviour
{
    public GameObject PanelPrivacyPolicy;
    public GameObject FormGDPR;
    public GameObject FormAds;
    public GameObject ButtonBack;

    private int acceptedGDPR;
    private int acceptedAds;

    void Start()
    {
        // Writes 1 to both keys on the first launch, so it starts with the panel closed; a later
        // launch keeps what the player stored.
        if (!PlayerPrefs.HasKey("acceptedGDPR")) PlayerPrefs.SetInt("acceptedGDPR", 1);
        if (!PlayerPrefs.HasKey("acceptedAds")) PlayerPrefs.SetInt("acceptedAds", 1);
    }

    void Update()
    {
        acceptedGDPR = PlayerPrefs.GetInt("acceptedGDPR");
        acceptedAds = PlayerPrefs.GetInt("acceptedAds");

        if (acceptedAds == 0)
        {
            if (!PanelPrivacyPolicy.activeSelf)
            {
                PanelPrivacyPolicy.SetActive(true);

            }
            if (!FormAds.activeSelf)
            {
                FormAds.SetActive(true);
            }
            if (FormGDPR.activeSelf)
            {
                FormGDPR.SetActive(false);
            }
        }
        if (acceptedAds != 0 && acceptedGDPR == 0)
        {
            if (!PanelPrivacyPolicy.activeSelf)
            {
                PanelPrivacyPolicy.SetActive(true);
            }
            if (FormAds.activeSelf)
            {
                FormAds.SetActive(false);
            }
            if (!FormGDPR.activeSelf)
            {
                FormGDPR.SetActive(true);
            }
        }
        // A stored 2 hides the back button, and EnablePanel and GDPRAds then leave the ads flag
        // unchanged.
        if (acceptedAds == 2 && ButtonBack.activeSelf)
        {
            ButtonBack.SetActive(false);
        }

        // The GDPR form is made active here but stays hidden inside the closed panel until one of
        // the branches above picks a form again.
        if (acceptedAds != 0 && acceptedGDPR != 0)
        {
            if (PanelPrivacyPolicy.activeSelf)
            {
                PanelPrivacyPolicy.SetActive(false);
            }
            if (!FormGDPR.activeSelf)
            {
              FormGDPR.SetActive(true);
            }
            if (FormAds.activeSelf)
            {
                FormAds.SetActive(false);
            }
        }


    }

    /// <summary>
    /// Reads the field copied from PlayerPrefs on the last Update, so it reflects the stored flag.
    /// </summary>
    public void EnablePanel()//Open panel when clicking on button "Ads" in SETTING
    {
        if(acceptedAds != 2)
        {
            acceptedAds = 0;
            PlayerPrefs.SetInt("acceptedAds", acceptedAds);
        }
        
    }

    /// <summary>
    /// Any choice other than 2 marks the ads step as done, which moves the next frame to the GDPR
    /// form if that is still unaccepted.
    /// </summary>
    public void GDPRAds(int idChoice)//form "Ads" - Button "Positive" & "Negative"
    {
        if (idChoice != 2)
        {
            acceptedAds = 1;
            PlayerPrefs.SetInt("acceptedAds", acceptedAds);
        }
    }

    /// <summary>
    /// Id 0 returns to the ads form and id 1 accepts; other ids do nothing.
    /// </summary>
    public void ButtonGDPR(int idButton)//form "GDPR" - Button "Back" & Button "Accept"
    {
        if (idButton == 0)
        {
            acceptedAds = 0;
            PlayerPrefs.SetInt("acceptedAds", acceptedAds);
        }
        if (idButton == 1)
        {
            acceptedGDPR = 1;
            PlayerPrefs.SetInt("acceptedGDPR", acceptedGDPR);
        }
    }
}
