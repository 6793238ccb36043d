/*
 * Runs a cutting board slot. When the board is empty, a dropped fruit is accepted only if it is
 * unlocked for the current main level. Each click then cuts it until cutterCount clicks have been
 * made. At that point the board stops taking raycasts, and its cut sprite takes them instead,
 * tagged CuttingPlate and named for the fruit. resetCutter returns the board to empty.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class FruitCutter : MonoBehaviour, IDropHandler, IPointerClickHandler
{
    public bool isEmpty = true;
    private Vector3 screenPoint;
    public FruitProductController fruitPrdCtrl;
    public int sibIndex;
    public bool isReady;
    public Image cuttingSprite;
    public string holding = string.Empty;
    public int cutterCount;
    private int currentCutterCount;
    public ParticleSystem cuttingSplash;

    void Start()
    {
        
    }
    public void OnDrop(PointerEventData eventData)
    {
        if (isEmpty)
        {
            if (getCuttingFruitStatus(eventData.pointerDrag.gameObject.tag))
            {
                isEmpty = false;
                // The countdown restarts at cutterCount for each fruit.
                currentCutterCount = cutterCount;
                acceptProduct(eventData.pointerDrag.gameObject);
            }
        }
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        if (currentCutterCount > 0)
        {
            cuttingSplash.Play();
            currentCutterCount--;
            // The sprite follows the remaining count: with cutterCount 3 the clicks show pieces 2,
            // 1 and 0, and the third click makes the board ready.
            cutIntoPieces(currentCutterCount);
            if (currentCutterCount == 0)
            {
                assaignName(holding);
                isReady = true;
            }
        }

    }
    public bool getCuttingFruitStatus(string fruitId)
    {
        bool status = false;
        switch (fruitId)
        {
            case "Apple":
                // Apple needs main level 2, mango 7 and banana 18. Any other tag or a lower level
                // is refused, and holding keeps its old value.
                if (FruitShopGameManager.instance.db.mainLevel >= 2)
                {
                    holding = "Apple";
                    status = true;
                }
                break;
            case "Mango":
                if (FruitShopGameManager.instance.db.mainLevel >= 7)
                {
                    holding = "Mango";
                    status = true;
                }
                break;
            case "Banana":
                if (FruitShopGameManager.instance.db.mainLevel >= 18)
                {
                    holding = "Banana";
                    status = true;
                }
                break;

        }
        return status;
    }

    public void acceptProduct(GameObject givenProduct)
    {
        cuttingSprite.sprite = FruitSpriteController.instance.returnSprite(givenProduct.tag);
        fruitPrdCtrl.givenProductComplete(givenProduct,givenProduct.tag);
    }
    public void cutIntoPieces(int spriteCount)
    {
        cuttingSprite.sprite = FruitSpriteController.instance.returnCuttingPiece(holding, spriteCount);
    }
    public void assaignName(string holdingName)
    {
        // Raycasts move from the board to the cut sprite so the finished pieces can be picked up
        // while the board ignores pointer hits.
        gameObject.GetComponent<Image>().raycastTarget = false;
        cuttingSprite.raycastTarget = true;
        cuttingSprite.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;
        cuttingSprite.gameObject.tag = "CuttingPlate";

        switch (holdingName)
        {
            case "Apple":

                cuttingSprite.gameObject.name = "AC";
                break;
            case "Mango":

                cuttingSprite.gameObject.name = "MC";
                break;
            case "Banana":

                cuttingSprite.gameObject.name = "BC";
                break;
        }
    }
    public void resetCutter()
    {
        // holding, the sprite's tag and name, and its CanvasGroup are not reset here; the next
        // drop and assaignName set them again.
        cuttingSprite.sprite = FruitSpriteController.instance.emptySprite;
        isEmpty = true;
        isReady = false;
        gameObject.GetComponent<Image>().raycastTarget = true;
        cuttingSprite.raycastTarget = false;
    }

	
}
