/*
 * Shows one item of a combo: its name in upper case, and a live copy of its prefab placed under
 * rootAvatar as a preview. It also keeps the item data and the source prefab so callers can read
 * them back.
 */
using UnityEngine;
using UnityEngine.UI;
public class ComboEmpty : MonoBehaviour {

    public Text txt_name;
    public RectTransform rootAvatar;
    private DataItemShop dataItem;

    private GameObject perfab;
    private GameObject preview;

    public void initCombo(DataItemShop data,GameObject perfab)
    {
        dataItem = data;
        this.perfab = perfab;
        txt_name.text = dataItem.nameItem.ToUpper();

        // Each call replaces the previous preview, so calling it again still leaves one copy under
        // the avatar root.
        if (preview != null)
        {
            Destroy(preview);
        }
        RectTransform previewRect = Instantiate(perfab, Vector3.zero, Quaternion.identity).GetComponent<RectTransform>();
        preview = previewRect.gameObject;
        // Assigning transform.parent keeps the world transform, which is why local scale and
        // position are reset right after.
        previewRect.transform.parent = rootAvatar;
        previewRect.localScale = new Vector3(1f, 1f, 1f);
        previewRect.localPosition = Vector3.zero;

        // Pens shrink to 0.6 and pies and knives to 0.75. Cats, dogs and balls stay at 1, and any
        // other category keeps the reset values.
        switch (data.root_child_skin)
        {
            case UserObject.ROOT_SHOP_VALUE.CAT:
            case UserObject.ROOT_SHOP_VALUE.DOG:
                previewRect.localPosition = new Vector3(0f, 0f, 0f);
                previewRect.localScale = new Vector3(1f, 1f, 1f);
                break;
            case UserObject.ROOT_SHOP_VALUE.PEN:
                previewRect.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                break;
            case UserObject.ROOT_SHOP_VALUE.PIE:
            case UserObject.ROOT_SHOP_VALUE.KINIFE:
                previewRect.localScale = new Vector3(0.75f, 0.75f, 0.75f);
                break;
            case UserObject.ROOT_SHOP_VALUE.BALL:
                break;
        }
    }

    public DataItemShop GetData()
    {
        return dataItem;
    }

    public GameObject GetPerfabs()
    {
        return perfab;
    }
}
