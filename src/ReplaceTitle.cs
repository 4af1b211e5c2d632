/*
 * Each frame puts imageTitle on this object's Image when one is set and shows or hides the Image
 * according to activeImage, so desactiveImage takes effect on the next frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReplaceTitle : MonoBehaviour
{

    public Sprite imageTitle;
    public bool activeImage;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (imageTitle)
        {
            this.GetComponent<Image>().sprite = imageTitle;
        }

        if (activeImage)
        {
            GetComponent<Image>().enabled = true;
        }
        else
        {
            GetComponent<Image>().enabled = false;
        }
    }

    public void desactiveImage()
    {
        activeImage = false;
    }
}
