/*
 * Cycles through a list of buttons with only one visible and clickable at a time. At start it
 * hides all of them, counts them into tam, and after 1.2 seconds shows the first; Swicth hides the
 * current one and shows the next, wrapping to the first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SwicthButton : MonoBehaviour {
    public List<Transform> buttons;
    private int currentIndex;
    private int tam;
    // Use this for initialization
    void Start() {
        StartCoroutine(inAnim());
    }

    // Update is called once per frame
    void Update() {

    }

    IEnumerator inAnim()
    {
        foreach (Transform button in buttons)
        {
            button.GetComponent<Image>().enabled = false;
            button.GetComponent<Button>().enabled = false;
            tam++;
        }
        yield return new WaitForSeconds(1.2f);
        buttons[0].GetComponent<Image>().enabled = true;
        buttons[0].GetComponent<Button>().enabled = true;
        currentIndex = 0;
    }

    public void Swicth()
    {

        buttons[currentIndex].GetComponent<Image>().enabled = false;
        buttons[currentIndex].GetComponent<Button>().enabled = false;
        currentIndex++;

        // With three buttons, moving past index 2 gives 3, which wraps to 0.
        if (currentIndex >= tam)
        {
            currentIndex = 0;
        }

        buttons[currentIndex].GetComponent<Image>().enabled = true;
        buttons[currentIndex].GetComponent<Button>().enabled = true;
    }
}
