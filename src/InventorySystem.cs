using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The inventory of the game. Lets the player open a container where the items acquired are contained. Also provides several methods to grow an icon and return it to the original scale.
/// </summary>
public class InventorySystem : MonoBehaviour
{
    /// <summary>
    /// Clip that is played when the inventory is opened.
    /// </summary>
    public AudioClip openClip;
    /// <summary>
    /// Clip that is played when the inventory is closed.
    /// </summary>
    public AudioClip closeClip;

    //Animator that changes the state of the inventory to "Open" or "Close"
    private Animator controller;

    //Initial and final scales the image will take when the player is lokking left or right
    private Vector3 startScale, targetScale, destStartScale, destTargetScale;

    //When the inventory is opened, this variable is true. Otherwise, it is false.
    private bool isOpen;

    //Variable that indicates if the image has grown or not
    private bool spriteGrew;

    //Contains the last image (icon) selected
    private GameObject lastSprite;

    //Reference to the player (which is set by PlayerController)
    private GameObject player;

    //Dictionary that stores the information about what child of the canvas was placed on what position. This is useful when shrinking the icon, so that the icon is placed in the spot it held before it was hovered by the player.
    private Dictionary<string, int> siblingIndex = new Dictionary<string, int>();

    //Offsets that set the position of the inventory, depending on where the player is looking
    private Vector2 offsetMax = new Vector2(8.5f, 6.7f);
    private Vector2 offsetMin = new Vector2(3.6f, 3.5f);

    //Indicates if opening or closing the inventory is possible in that moment. When the inventory changes its state (closing or opening) the value is set to false so that another event can happen at the same time.
    private bool canSpawnDespawn = true;

    /// <summary>
    /// The names are swapped on purpose of the math: maxZoom is the smaller orthographic size (most
    /// zoomed in) and minZoom the larger, so the lerp factor is 0 at size 4 and 1 at size 10.2.
    /// </summary>
    private float maxZoom = 4f;
    private float minZoom = 10.2f;

    void Start()
    {
        controller = GetComponent<Animator>();

        startScale = transform.localScale;
        // The overlay never scales below 40% of the scale it had at start.
        targetScale = startScale / 2.5f;

        //Stores childs of the canvas indexes and names. Useful when shrinking the icon once he player stops hovering
        for (int i = 0; i < transform.childCount;i++)
        {
            Transform child = transform.GetChild(i);
            // Dictionary.Add throws on a duplicate key, so every child of the canvas needs a
            // unique name.
            siblingIndex.Add(child.name, child.GetSiblingIndex());
        }
    }

    //Although this is called every game loop, it is used with PlayerController script. This has to be called after the PlayerController changes the position and the scale, otherwise it will be 1 frame "late". It wouldn't matter that much, but it was noticed.
    void LateUpdate()
    {
        if (player)
        {
            //The offset depends of wheter the player is lookingt left or right. The icons are not aligned vertically, so it is important to change the initial scale and the position of the icon.
            if (!player.GetComponent<PlayerController>().getIsLookingRight())
            {
                offsetMax.Set(-8.5f, 6.7f);
                offsetMin.Set(-3.6f, 3.5f);

                // Negating x mirrors the overlay when the player faces left, which keeps it
                // readable if the player flip is inherited from a parent.
                destStartScale = new Vector2(-startScale.x, startScale.y);
                destTargetScale = new Vector2(-targetScale.x, targetScale.y);
            }
            else
            {
                offsetMax.Set(8.5f, 6.7f);
                offsetMin.Set(3.6f, 3.5f);

                destStartScale = new Vector2(startScale.x, startScale.y);
                destTargetScale = new Vector2(targetScale.x, targetScale.y);
            }

            // Lerp clamps its factor to 0..1, so camera sizes outside 4..10.2 pin the overlay to
            // offsetMin or offsetMax. For example, size 7.1 gives (7.1-4)/6.2 = 0.5, placing the
            // overlay halfway, at x = 6.05 to the right.
            transform.position = player.transform.position + Vector3.Lerp(offsetMin, offsetMax, (Camera.main.orthographicSize - maxZoom) / (minZoom - maxZoom));
            // Zoomed in (factor 0) the overlay is at targetScale, which is 1/2.5 of the start
            // scale; fully zoomed out it is at full size. Arguments are target then start, the
            // reverse of the position lerp.
            transform.localScale = Vector3.Lerp(destTargetScale, destStartScale, (Camera.main.orthographicSize - maxZoom) / (minZoom - maxZoom));
        }
    }

    /// <summary>
    /// Grows the icon until it reaches a specific scale
    /// </summary>
    /// <param name="sprite"></param>
    public void Grow(GameObject sprite)
    {
        // While an open or close is in progress, hover effects are ignored, so no new grow can
        // start on an icon that is being hidden.
        if (canSpawnDespawn)
        {
            StartCoroutine(GrowRoutine(sprite));
            // Only the icon most recently grown is remembered, and OpenClose shrinks only that
            // one.
            lastSprite = sprite;
        }
    }

    /// <summary>
    /// Shrinks the icon until it reaches a specific scale
    /// </summary>
    /// <param name="sprite"></param>
    public void Shrink(GameObject sprite)
    {
        if (canSpawnDespawn)
        {
            StartCoroutine(ShrinkRoutine(sprite));
        }
    }

    /// <summary>
    /// Coroutine that grows the icon. Also stores the information about if the icon has grown or not.
    /// </summary>
    /// <param name="sprite"></param>
    /// <returns></returns>
    public IEnumerator GrowRoutine(GameObject sprite)
    {
        spriteGrew = true;

        //Set as last sibling so that the scaled-up icon won't be hidden behind the others
        sprite.transform.SetAsLastSibling();

        // Ten steps of 1.04 give about 1.48 times the original scale. ShrinkRoutine divides by the
        // same factor the same number of times, so a grow followed by a full shrink returns to the
        // start scale.
        for (int i = 0; i < 10; i++)
        {
            sprite.transform.localScale *= 1.04f;
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// Coroutine that shrinks and icon. Also stores the information about if the icon has grown or not.
    /// </summary>
    /// <param name="sprite"></param>
    /// <returns></returns>
    public IEnumerator ShrinkRoutine(GameObject sprite)
    {
        spriteGrew = false;

        // If this runs without a matching grow, or twice in a row, the icon ends smaller than its
        // start scale, because the scale is divided rather than set.
        for (int i = 0; i < 10; i++)
        {
            sprite.transform.localScale /= 1.04f;
            yield return new WaitForSeconds(0.01f);
        }

        // Throws KeyNotFoundException for an icon whose name was not recorded in Start.
        sprite.transform.SetSiblingIndex(siblingIndex[sprite.name]);
    }

    /// <summary>
    /// Called after the OpenClose() method. It activates the components of the inventory after the animation has finished.
    /// </summary>
    public void Spawn()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);

            // Children with an underscore in their name stay hidden on open.
            if (!child.name.Contains("_"))
            {
                child.gameObject.SetActive(true);
            }
        }
        
        canSpawnDespawn = true;
    }

    /// <summary>
    /// Called right after the OpenClose() method. It deactivates the components of the inventory while the closing animation is played. 
    /// </summary>
    public void Despawn()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);

            // Children whose names start with "Blob" stay active while the inventory is closed.
            if (!child.name.StartsWith("Blob"))
            {
                child.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// When this is the last item on the animation, it deactivates the inventory Canvas.
    /// </summary>
    public void TurnOffCanvas()
    {
        GetComponent<Canvas>().enabled = false;
        // This clears the lock set by OpenClose for closing. Spawn clears it for opening, so the
        // animation must call these or the inventory can no longer be toggled.
        canSpawnDespawn = true;
    }

    /// <summary>
    /// Checks if the inventory was closed or opened in the last event that happened. If it was opened, it closes it, and viceversa. Also checks if the icon was grown before closing the inventory, and if it was, it shrinks it and sets it on the spot it was before hovering.
    /// </summary>
    public void OpenClose()
    {
        AudioSource source = GetComponent<AudioSource>();
        if (canSpawnDespawn)
        {
            canSpawnDespawn = false;

            if (isOpen)
            {
                if (spriteGrew)
                {
                    // The grown icon is shrunk before closing so it is back at its normal size and
                    // sibling slot on the next open.
                    StartCoroutine(ShrinkRoutine(lastSprite));
                }

                controller.SetTrigger("Close");

                source.clip = closeClip;
                source.Play();

                isOpen = false;
            }
            else
            {
                // The canvas is enabled here, before the Open trigger, because only TurnOffCanvas
                // disables it.
                GetComponent<Canvas>().enabled = true;

                controller.SetTrigger("Open");

                source.clip = openClip;
                source.Play();

                isOpen = true;
            }
        }
        
    }

    /// <summary>
    /// When clicked, it sets the weapon that was clicked, and it closes the inventory.
    /// </summary>
    /// <param name="weapon"></param>
    public void setWeapon(GameObject weapon)
    {
        // The clicked object's name is passed as the weapon identifier, so icon names must match
        // what PlayerController expects.
        player.GetComponent<PlayerController>().setWeapon(weapon.name);
        OpenClose();
    }

    /// <summary>
    /// Sets the player, based on the value given by PlayerController.
    /// </summary>
    /// <param name="pl"></param>
    public void setPlayer(GameObject pl)
    {
        player = pl;
    }

    /// <summary>
    /// Method to determine if the inventory is open or not. It is used with CoinAnimation, to change the duration of a coin.
    /// </summary>
    /// <returns></returns>
    public bool getIsOpen()
    {
        return isOpen;
    }
}
