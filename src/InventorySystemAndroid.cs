using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The inventory of the game. Lets the player open a container where the items acquired are contained. Also provides several methods to grow an icon and return it to the original scale.
/// </summary>
public class InventorySystemAndroid : MonoBehaviour
{
    /// <summary>
    /// Clip that is played when the inventory is opened.
    /// </summary>
    public AudioClip openClip;
    /// <summary>
    /// Clip that is played when the inventory is closed.
    /// </summary>
    public AudioClip closeClip;

    public UnityEngine.UI.Button touchInventory;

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
    /// maxZoom is the smaller orthographic size and minZoom the larger, so a factor of 0 means
    /// fully zoomed in.
    /// </summary>
    private float maxZoom = 4f;
    private float minZoom = 10.2f;

    void Start()
    {

        startScale = transform.localScale;
        // The overlay never scales below 40% of the scale it had at start.
        targetScale = startScale / 2.5f;

        //Stores childs of the canvas indexes and names. Useful when shrinking the icon once he player stops hovering
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            // Dictionary.Add throws on a duplicate key, so every child needs a unique name.
            siblingIndex.Add(child.name, child.GetSiblingIndex());
        }
    }

    //Although this is called every game loop, it is used with PlayerController script. This has to be called after the PlayerController changes the position and the scale, otherwise it will be 1 frame "late". It wouldn't matter that much, but it was noticed.
    void LateUpdate()
    {
        if (player)
        {
            //The offset depends of wheter the player is lookingt left or right.
            if (!player.GetComponent<PlayerController>().getIsLookingRight())
            {
                offsetMax.Set(-8.5f, 6.7f);
                offsetMin.Set(-3.6f, 3.5f);

                // Both facing directions use the same unmirrored scale.
                destStartScale = new Vector2(startScale.x, startScale.y);
                destTargetScale = new Vector2(targetScale.x, targetScale.y);
            }
            else
            {
                offsetMax.Set(8.5f, 6.7f);
                offsetMin.Set(3.6f, 3.5f);

                destStartScale = new Vector2(startScale.x, startScale.y);
                destTargetScale = new Vector2(targetScale.x, targetScale.y);
            }

            // Only the scale follows the zoom here; position and offsets are not applied. Lerp
            // clamps the factor, so with a camera size of 4 or less the overlay sits at 40% of its
            // start scale.
            transform.localScale = Vector3.Lerp(destTargetScale, destStartScale, (Camera.main.orthographicSize - maxZoom) / (minZoom - maxZoom));
        }
    }

    /// <summary>
    /// Grows the icon until it reaches a specific scale
    /// </summary>
    /// <param name="sprite"></param>
    public void Grow(GameObject sprite)
    {
        // Ignored while an open or close is in progress.
        if (canSpawnDespawn)
        {
            StartCoroutine(GrowRoutine(sprite));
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

        // Ten steps of 1.04 give about 1.48 times the scale, and ShrinkRoutine undoes this
        // exactly.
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

        for (int i = 0; i < 10; i++)
        {
            sprite.transform.localScale /= 1.04f;
            yield return new WaitForSeconds(0.01f);
        }

        // Throws KeyNotFoundException for a name not recorded in Start.
        sprite.transform.SetSiblingIndex(siblingIndex[sprite.name]);
    }

    /// <summary>
    /// Called from the OpenClose() method. It activates the components of the inventory.
    /// </summary>
    public void Spawn()
    {
        // Outside challenge mode, each weapon shows either as an owned icon or as its "_Black"
        // locked variant, depending on the ownership flags.
        if (!RetosController.modoRetos)
        {
            // armaBool index i maps to weapon name armas[i - 1], so flags are offset by one from
            // names. Index 0 of armaBool is never read.
            for (int i = 1; i < PlayerConfig.getIns().info.armaBool.Count; i++)
            {
                // The first weapon is always shown, on every pass of the loop.
                transform.FindChild(PlayerConfig.getIns().info.armas[0]).gameObject.SetActive(true);
                if (PlayerConfig.getIns().info.armaBool[i])
                {
                    transform.FindChild(PlayerConfig.getIns().info.armas[i - 1]).gameObject.SetActive(true);
                }
                else
                {
                    // For each locked weapon, a child named with the "_Black" suffix must exist,
                    // or the result of FindChild is null and this throws.
                    transform.FindChild(PlayerConfig.getIns().info.armas[i - 1] + "_Black").gameObject.SetActive(true);
                }
            }
        }
        else
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);

                // In challenge mode all non-underscore children show, whatever the player owns.
                if (!child.name.Contains("_"))
                {
                    child.gameObject.SetActive(true);
                }
            }
        }

        // Opening has no animation here, so the lock is cleared immediately.
        canSpawnDespawn = true;
    }

    /// <summary>
    /// Called from the OpenClose() method. It deactivates the components of the inventory and turns off the inventory Canvas.
    /// </summary>
    public void Despawn()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);

            // Children whose names start with "Blob" stay active while closed.
            if (!child.name.StartsWith("Blob"))
            {
                child.gameObject.SetActive(false);
            }
        }

        // The canvas is turned off immediately after hiding the children, which also clears the
        // lock.
        TurnOffCanvas();
    }

    /// <summary>
    /// Deactivates the inventory Canvas.
    /// </summary>
    public void TurnOffCanvas()
    {
        GetComponent<Canvas>().enabled = false;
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
                    // The shrink coroutine keeps running after the icons are deactivated in
                    // Despawn below.
                    StartCoroutine(ShrinkRoutine(lastSprite));
                }

                // Despawn clears the lock right away, so a close can be followed by a reopen
                // within the same frame.
                Despawn();

                source.clip = closeClip;
                source.Play();

                isOpen = false;
            }
            else
            {
                GetComponent<Canvas>().enabled = true;

                Spawn();

                source.clip = openClip;
                source.Play();

                isOpen = true;
            }
        }
    }

    /// <summary>
    /// Only used in android vesion to close the inventory
    /// </summary>
    public void OpenClose2()
    {
        // This hides the inventory without playing a sound; the next OpenClose call opens it again.
        Despawn();
        isOpen = false;
    }

    /// <summary>
    /// When clicked, it sets the weapon that was clicked, and it closes the inventory.
    /// </summary>
    /// <param name="weapon"></param>
    public void setWeapon(GameObject weapon)
    {
        // The clicked object's name is passed as the weapon identifier.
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
