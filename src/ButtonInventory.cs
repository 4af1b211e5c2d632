/*
 * Touch-screen HUD controller whose public methods are wired as button callbacks, setting public
 * flags (direction, jump, fire touch, screen drag, isUsingHUD) that other scripts read. enableHUD,
 * disableHUD and LateUpdate show or hide entries of HUDTransforms by position, branching on
 * RetosController.modoRetos and on whether the inventory is open. pulsar flips the inventory state
 * and hides both touch areas; enableFireArea clears that state and shows them again. LateUpdate
 * runs after every Update each frame, so the visibility it sets is what the frame ends with.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonInventory : MonoBehaviour
{
    public bool state ;
    public GameObject JumpButtonDeactived;
    public bool isUsingHUD = false;
    public bool movementToRight = false;
    public bool movementToLeft = false;
    public bool movementToUp = false;
    public bool movementToDown = false;
    public bool movementToJump = false;
    public bool touchScreen = false;

    public bool keeptouch = false;
    public bool touch = false;
    public Transform TouchFireArea;
	public Transform TouchPadArea;
      public Transform TouchFireArea2;
    /// <summary>
    /// Addressed only by index, so order matters: LateUpdate reads up to index 9, so the list needs
    /// at least ten entries. enableHUD treats index 0 as the inventory button and Count-2 as the
    /// first fire button.
    /// </summary>
    public List<Transform> HUDTransforms;

    /// <summary>
    /// Flipped by pulsar and cleared by enableFireArea; LateUpdate uses it to decide whether the
    /// directional pad (indices 6–9) is shown.
    /// </summary>
    bool isInventoryActive = false;

    // Start is called before the first frame update
    void Start()
    {  
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The AppearButton component must be on the same GameObject, or GetComponent returns null and
    /// the assignment throws.
    /// </summary>
    public void enableHUD() {
        this.gameObject.GetComponent<AppearButton>().hudEnabled = true;

        if(!RetosController.modoRetos){
            // Covers indices 1 through Count-2. With 11 entries that is 1..9, which includes index
            // 9 (Count-2). The fire-area check below then overrides index 9.
            for (int i = 1; i < HUDTransforms.Count-1; i++) //activamos los botones
            {
                Transform t = HUDTransforms[i];
                t.gameObject.SetActive(true); 
            }
            // GameObject.Find returns null when no active object has this name, so the inventory
            // canvas must exist in the scene before this runs.
            if(!GameObject.Find("InventarioAndroid(Clone)").GetComponent<Canvas>().enabled){ //inventario en pantalla
                Transform t = HUDTransforms[0];
                
                t.gameObject.SetActive(true); 

                // The last entry is shown only together with the inventory button and otherwise
                // keeps its current state.
                Transform t2 = HUDTransforms[HUDTransforms.Count-1];
                
                t2.gameObject.SetActive(true); 
            }
            else
            {
                Transform t = HUDTransforms[0]; //Boton inventario
                
                t.gameObject.SetActive(false); 
            }

            if (TouchFireArea2.gameObject.activeSelf) //si "FireArea2" esta activo dislumbramos botonFuego1
            {
                HUDTransforms[HUDTransforms.Count - 2].gameObject.SetActive(false);
            }
            else
            {
                HUDTransforms[HUDTransforms.Count - 2].gameObject.SetActive(true);
            }
        }
        else
        {
            HUDTransforms[0].gameObject.SetActive(false);   //HUD inventario
            // Entries 1–3 are left as they were in this mode, and index 0 is always hidden.
            for (int i = 4; i < HUDTransforms.Count; i++) //activamos los botones
            {
                Transform t = HUDTransforms[i];
                t.gameObject.SetActive(true); 
            }

            HUDTransforms[HUDTransforms.Count - 2].gameObject.SetActive(false); //HUD fuego2
        }

    }

    private void LateUpdate() {
        if(!RetosController.modoRetos)
        {
            // Only the server has the "EsperaJugador(Clone)" canvas; while it is enabled, nothing
            // here is touched.
            GameObject espera = GameObject.Find("EsperaJugador(Clone)");
            // A missing object counts the same as a disabled canvas, so the HUD is still managed
            // on clients.
            if(!espera || !espera.GetComponent<Canvas>().enabled)
            {
                if (isInventoryActive)
                {
                    HUDTransforms[6].gameObject.SetActive(false);
                    HUDTransforms[7].gameObject.SetActive(false);
                    HUDTransforms[8].gameObject.SetActive(false);
                    HUDTransforms[9].gameObject.SetActive(false);
                }
                else
                {
                    HUDTransforms[3].gameObject.SetActive(true); //BOTON SALTO DISPLAZADO

                    HUDTransforms[6].gameObject.SetActive(true); //CRUZETA
                    HUDTransforms[7].gameObject.SetActive(true);
                    HUDTransforms[8].gameObject.SetActive(true);
                    HUDTransforms[9].gameObject.SetActive(true);

                    JumpButtonDeactived.SetActive(true);
                }

                // Re-shows indices 6 and 7 while jump is not held and the inventory is closed.
                if (!movementToJump && !isInventoryActive)
                {
                    HUDTransforms[6].gameObject.SetActive(true); //CRUZETA
                    HUDTransforms[7].gameObject.SetActive(true);
                }
            }
        }
        else
        {
            // In this mode only indices 6 and 7 are forced on, and nothing is hidden.
            if (!movementToJump && !isInventoryActive)
            {
                HUDTransforms[6].gameObject.SetActive(true); //CRUZETA
                HUDTransforms[7].gameObject.SetActive(true);
            }
        }
    }

    public void disableHUD() {
        this.gameObject.GetComponent<AppearButton>().hudEnabled = false;
        foreach (var t in HUDTransforms) {
            t.gameObject.SetActive(false); 
        }
    }

    public void enableFireArea() {
        isInventoryActive = false;
        TouchFireArea.gameObject.SetActive(true);
        if(!RetosController.modoRetos)
        {
            TouchPadArea.gameObject.SetActive(true);
        }
    }

    public void enableFireArea2() {
        TouchFireArea2.gameObject.SetActive(true);
    }
    
    public void disableFireArea2() {
        TouchFireArea2.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each call starts its own timer without stopping earlier ones. For example, taps at 0 s and
    /// 0.3 s both set touch, but the first timer clears it at 0.5 s, only 0.2 s after the second
    /// tap.
    /// </summary>
    public void oneTouch()
    {
        touch = true;

        StartCoroutine(disableButtonTouch());

    }

    IEnumerator disableButtonTouch()
    {
        yield return new WaitForSeconds(0.5f);

        touch = false;
    }

    /// <summary>
    /// Because this toggles, a second press while the areas stay hidden marks the inventory closed
    /// again, and LateUpdate then shows the pad.
    /// </summary>
    public void pulsar(){

        state=true;
        TouchFireArea.gameObject.SetActive(false);
        TouchPadArea.gameObject.SetActive(false);

        isUsingHUD = true;
        isInventoryActive = !isInventoryActive;
    }

    public void noPulsar(){

        isUsingHUD = false;
    }

    public void ToRight(){
        JumpButtonDeactived.SetActive(true);
        isUsingHUD = true;
        movementToRight = true;
    }

    /// <summary>
    /// Each stop method clears the shared isUsingHUD flag even if another direction is still held.
    /// For example, releasing Up while holding Right leaves movementToRight true but isUsingHUD
    /// false.
    /// </summary>
    public void stopRight(){
        isUsingHUD = false;
        movementToRight = false;

        
    }

    public void ToLeft(){
        JumpButtonDeactived.SetActive(true);
        isUsingHUD = true;
        movementToLeft = true;
    }

    public void stopLeft(){
        isUsingHUD = false;
        movementToLeft = false;

        
    }

    public void ToUp(){
            isUsingHUD = true;
            movementToUp = true;

        
    } 

    public void stopUp(){
        isUsingHUD = false;
        movementToUp = false;
    }

    public void ToDown(){
        isUsingHUD = true;
        movementToDown = true;

        
    } 

    public void stopDown(){
        isUsingHUD = false;
        movementToDown = false;
    }

    public void ToJump(){
        isUsingHUD = true;
        movementToJump = true;
    }

    public void stopJump(){
        isUsingHUD = false;
        movementToJump = false;

    }


    public void ToDisplaceScreen(){
        touchScreen = true;
    }

    public void stopDisplaceScreen(){
        
        touchScreen = false;
    }

    public void touchFireScreen(){
          keeptouch = true;
    }

    /// <summary>
    /// Releasing the fire area turns a held touch into a 0.5 s tap pulse, the same as oneTouch.
    /// </summary>
    public void upTouchFireScreen()
    {
        keeptouch = false;
        touch = true;
        StartCoroutine(disableButtonTouch());
    }


    public void NextTurn()
    {
        GameManager.nextTurn();
    }
}
