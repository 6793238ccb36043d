/*
 * When this object is clicked and no UI element lies under the pointer, it copies its plant id,
 * object and name into the shared GrainLand instance, shows the unlock popup and calls
 * returnReqCoinsandGems.
 */
using UnityEngine;

public class GrainTreeUnlock : MonoBehaviour
{
    public int plantId;

    public GameObject plant;

    public string plantName = string.Empty;

    /// <summary>
    /// Unity calls this on mouse release over this object's collider when the press also began on
    /// it.
    /// </summary>
    private void OnMouseUp()
    {
        if (!this.isUiElement())
        {
            MonoBehaviour.print("On Mouse down");
            this.assaignValues();
        }
    }

    public void assaignValues()
    {
        // The plant fields are set before returnReqCoinsandGems runs.
        GrainLand.instance.unlockPopup.SetActive(true);
        GrainLand.instance.plantId = this.plantId;
        GrainLand.instance.plant = this.plant;
        GrainLand.instance.plantName = this.plantName;
        GrainLand.instance.returnReqCoinsandGems();
    }

    public bool isUiElement()
    {
        UnityEngine.EventSystems.PointerEventData pointerEventData = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
        pointerEventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        System.Collections.Generic.List<UnityEngine.EventSystems.RaycastResult> list = new System.Collections.Generic.List<UnityEngine.EventSystems.RaycastResult>();
        // Needs an active EventSystem; it collects every raycast hit at the current mouse
        // position.
        UnityEngine.EventSystems.EventSystem.current.RaycastAll(pointerEventData, list);
        // Any hit at all counts as UI, so clicks that land on an overlay do not open the popup.
        return list.Count > 0;
    }
}
