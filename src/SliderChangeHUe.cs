/*
 * Lets a slider recolour the accessory held by ChosenCharacter through the _HueShift, _Sat and
 * _Val properties of its renderer's material. activar resets the slider and shows its parts,
 * setValue applies the current value, and disable hides the parts again. Brightness mode lowers
 * _Val over the top of the range, and the names Cap and Charles get their own settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderChangeHUe : MonoBehaviour
{
    Slider slider;
    public float value;
    public bool changeBrigthness;
    public string accesorioName;
    // Use this for initialization
    void Start()
    {
        slider = GetComponent<Slider>();
        // Treats the value as a hue angle up to 360.
        slider.maxValue = 360;
        disable();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setValue()
    {
        value = slider.value;
        // Nothing changes when no ChosenCharacter is present.
        if (!FindObjectOfType<ChosenCharacter>()) { return; }
        FindObjectOfType<ChosenCharacter>().accesorie.GetComponent<Renderer>().material.SetFloat("_HueShift", value);

        if (changeBrigthness && value >= 340)
        {
            // _Val falls from 4 at 340 to 0 at 360; for example 350 gives 2.
            float valA = (360 - value) / 5;

            FindObjectOfType<ChosenCharacter>().accesorie.GetComponent<Renderer>().material.SetFloat("_Sat", 0);
            FindObjectOfType<ChosenCharacter>().accesorie.GetComponent<Renderer>().material.SetFloat("_Val", valA);

        }
        else
        {
            FindObjectOfType<ChosenCharacter>().accesorie.GetComponent<Renderer>().material.SetFloat("_Sat", 1);
            FindObjectOfType<ChosenCharacter>().accesorie.GetComponent<Renderer>().material.SetFloat("_Val", 1);

        }

        if(accesorioName == "Cap")
        {
            // Runs after the brightness branch, so a Cap always ends with _Sat 3 and _Val 1.5.
            FindObjectOfType<ChosenCharacter>().accesorie.GetComponent<Renderer>().material.SetFloat("_Sat", 3);
            FindObjectOfType<ChosenCharacter>().accesorie.GetComponent<Renderer>().material.SetFloat("_Val", 1.5f);

        }
        if(accesorioName != null && accesorioName == "Charles")
        {
            // Example: 180 gives _Val 2.
            float valC = (value)/90;
            
            FindObjectOfType<ChosenCharacter>().accesorie.GetComponent<Renderer>().material.SetFloat("_Val", valC);
        }

    }

    public void disable()
    {
        slider = GetComponent<Slider>();
        Transform[] trans = slider.gameObject.GetComponentsInChildren<Transform>();

        foreach (Transform tran in trans)
        {
            tran.gameObject.SetActive(false);
        }

        // GetComponentsInChildren includes this object's own Transform, so the loop deactivates it
        // too and this line turns it back on.
        gameObject.SetActive(true);

    }

    public void activar()
    {
        slider = GetComponent<Slider>();
        slider.value = 0;
        if (changeBrigthness) { FindObjectOfType<ChosenCharacter>().accesorie.GetComponent<Renderer>().material.SetFloat("_Sat", 0); }

        if (accesorioName == "Cap")
        {
            FindObjectOfType<ChosenCharacter>().accesorie.GetComponent<Renderer>().material.SetFloat("_Sat", 3);
            FindObjectOfType<ChosenCharacter>().accesorie.GetComponent<Renderer>().material.SetFloat("_Val", 1.5f);
        }

        // Expects at least three children, plus a child under the second and third, all hidden
        // earlier by disable.
        slider.transform.GetChild(0).gameObject.SetActive(true);
        slider.transform.GetChild(1).gameObject.SetActive(true);
        slider.transform.GetChild(2).gameObject.SetActive(true);

        slider.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
        slider.transform.GetChild(2).GetChild(0).gameObject.SetActive(true);

    }
}
