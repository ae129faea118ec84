/*
 * Rotates character previews by horizontal mouse drag. Update turns charRotateFlag on at
 * mouse-down only when the press lands right of Screen.width / 3.5, and turns it off on release.
 * OnMouseDrag branches on the active scene's build index and this GameObject's name. Outside scene
 * 0 the inventory and crafting models turn together; in scene 0, Player_1 turns, gated by
 * charRotateFlag only while a face-edit panel is open.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;

public class UI_Characters_Rotater : MonoBehaviour
{
    public GameObject UI_Char_Inventory;
    public GameObject UI_Char_Crafting;
    public GameObject Player_1;
    public GameObject Player_2;
    public GameObject Player_3;
    public GameObject Player_4;
    public UIControllerDEMO MaleControllerDEMO;
    public UIControllerDEMO FemaleControllerDEMO;
    public bool charRotateFlag = false;

    void resetRot()
    {
         
         // Both models are set to the same absolute yaw of 200 degrees, whatever their rotation
         // was.
         UI_Char_Inventory.transform.rotation = Quaternion.Euler(0f, 200f, 0f);
         UI_Char_Crafting.transform.rotation = Quaternion.Euler(0f, 200f, 0f); 
    }

    /// <summary>
    /// Only charId 1 is handled; any other id leaves every rotation unchanged.
    /// </summary>
    void resetMenuCharRot(int charId)
    {
        if (charId == 1)
            Player_1.transform.rotation = Quaternion.Euler(0f, -45f, 0f);
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // For example, on a 1920-pixel-wide screen the threshold is 1920 / 3.5 ≈ 548.6, so
            // presses at x ≤ 548 leave rotation off.
            if (Input.mousePosition.x > (Screen.width / 3.5f))
                charRotateFlag = true;
            else
                charRotateFlag = false;
        }
        if (Input.GetMouseButtonUp(0))
        {
                charRotateFlag = false;
        }
    }
    private void OnMouseDrag()
    {
        if (SceneManager.GetActiveScene().buildIndex != 0)
        {
            if (this.gameObject.name == "UI_InventoryChar_Rotater" || this.gameObject.name == "UI_CraftingChar_Rotater")
            {
                // The yaw step is Mouse X × deltaTime × 200, negated so that the model turns
                // against the axis sign. Both models get the same step, so they stay in line.
                UI_Char_Inventory.transform.Rotate(new Vector3(0f, Input.GetAxis("Mouse X"), 0f) * Time.deltaTime * 200f * -1);
                UI_Char_Crafting.transform.Rotate(new Vector3(0f, Input.GetAxis("Mouse X"), 0f) * Time.deltaTime * 200f * -1);
            }
        }

        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            // In scene 0 both DEMO controllers must be assigned, because their panels are read on
            // every drag.
            if (MaleControllerDEMO.FaceEditPanel.gameObject.activeInHierarchy || FemaleControllerDEMO.FaceEditPanel.gameObject.activeInHierarchy) {
                if (this.gameObject.name == "UI_Char1_Rotater" && charRotateFlag)
                {
                    // The scene 0 speed factor is 275, against 200 in the other scenes.
                    Player_1.transform.Rotate(new Vector3(0f, Input.GetAxis("Mouse X"), 0f) * Time.deltaTime * 275f * -1);
                }     
            } else
            {
                if (this.gameObject.name == "UI_Char1_Rotater" )
                {
                    Player_1.transform.Rotate(new Vector3(0f, Input.GetAxis("Mouse X"), 0f) * Time.deltaTime * 275f * -1);
                }
            }
            
        }
        
    }
}
