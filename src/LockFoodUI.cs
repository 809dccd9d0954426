/*
 * Sizes one food page to the scroll panel and covers it with a lock overlay when the item's unlock
 * level is above the pet's level. The item is looked up by the GameObject's name. Start resolves
 * the panel, the wrap content and all LockFoodUI instances, then calls SetPixelPerfect. Update
 * watches for the panel width to change and then resizes every page.
 */
using UnityEngine;

public class LockFoodUI : MonoBehaviour
{

    public GameObject LockedUI;
    public UI2DSprite Background;

    private UIPanel ScrollPanel;
    private UIWrapContent WrapContent;
    private LockFoodUI[] LockFoodUIs;
    public int index;

    void Start()
    {
        if (LockedUI == null)
        {
            LockedUI = transform.Find("Locked").gameObject;
        }

        LockedUI.SetActive((DAL.DALItemType.GetObjById(this.name).UnlockLevel > DAL.DALPetExp.GetCurrentLevel()) ? true : false);

       
        // The localized "UnlockLevel{0}" term is filled in with the item's unlock level.
        LockedUI.transform.Find("1-Sprite-greenBG/2-Sprite-transparentBG/Label").GetComponent<UILabel>().text =
            string.Format(I2.Loc.LocalizationManager.GetTermTranslation("UnlockLevel{0}"),  DAL.DALItemType.GetObjById(this.name).UnlockLevel.ToString());

        print(DAL.DALItemType.GetObjById(this.name).ItemTypeId+" unlock level" +DAL.DALItemType.GetObjById(this.name).UnlockLevel);
       

        if (Background == null)
        {
            Background = transform.Find("UISlicedSprite_Background").GetComponent<UI2DSprite>();
        }

        if (ScrollPanel == null)
        {
            ScrollPanel = GameObject.Find("Scroll View").GetComponent<UIPanel>();
        }

        if (WrapContent == null) {
            WrapContent = FindObjectOfType<UIWrapContent>();
        }

        LockFoodUIs = FindObjectsOfType<LockFoodUI>();

        SetPixelPerfect();

    }


    void SetPixelPerfect()
    {       

        // The wrap item size is set to the panel width, and Update compares the two to spot a
        // resize.
        WrapContent.itemSize = (int)ScrollPanel.width;


        Background.SetDimensions((int)ScrollPanel.width, (int)ScrollPanel.height);
        LockedUI.GetComponent<UI2DSprite>().SetDimensions((int)ScrollPanel.width, (int)ScrollPanel.height);
        // Pages are laid out side by side by index. With a width of 720, index 2 sits at x = 1440.
        transform.localPosition = new Vector3(index * (int)ScrollPanel.width, 0, 0);

        foreach (UISprite Sprite in FindObjectsOfType<UISprite>() ) {

            Sprite.ResetAnchors();          
            
        }
    }

    void Update()
    {

        // The first instance whose Update sees a mismatch resizes every page, which sets itemSize
        // again. Other instances then find the values equal and do nothing.
        if (WrapContent.itemSize != (int)ScrollPanel.width)
        {

            // The scroll position and clip offset are reset to zero before the pages are re-laid
            // out.
            ScrollPanel.transform.localPosition = new Vector3(0, 0, 0);
            ScrollPanel.clipOffset = new Vector2(0f, 0f);

            foreach (var item in LockFoodUIs) {
                item.GetComponent<LockFoodUI>().SetPixelPerfect();
            }

        }
    }
}
