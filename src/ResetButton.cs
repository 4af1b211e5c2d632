/*
 * Clears the chosen accessory: it disables the accessories and button colours on ChangeAccesories
 * and nulls the choice on ChosenCharacter, skipping any reference not assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResetButton : MonoBehaviour
{

    public ChangeAccesories change;
    public ChosenCharacter chosenInfo;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void resetAccesorios()
    {
        if (change)
        {
            change.disablesAccesories();
        }
        if(chosenInfo)
        {
            chosenInfo.accesorie = null;
        }
        if (change)
        {
            change.disableAllButtonColors();
        }
    }
}
