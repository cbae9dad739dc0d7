using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using Spine.Unity.Modules;

public class CharacterInfor : MonoBehaviour
{
    public UserObject.ROOT_SHOP_VALUE root_type;
    public UserObject.SHOP_VALUE type_shop = UserObject.SHOP_VALUE.NODE;
    public Sprite spr_Pie_Ate;

#if UNITY_EDITOR
    [ContextMenu("TEST_FOLLOW_EYES")]
    public void TEST_FOLLOW_EYES()
    {
        TurnOn_Follow_Eyes();
    }
#endif
    public SkeletonUtilityEyeConstraint eyeConstraint;
    public void TurnOn_Follow_Eyes()
    {
        if(eyeConstraint!=null)
        {
            eyeConstraint.gameObject.SetActive(true);
        }
    }

    public void TurnOff_Follow_Eyes()
    {
        if (eyeConstraint != null)
        {
            eyeConstraint.gameObject.SetActive(false);
        }

    }
    public void SetPie_Ate()
    {
        if(spr_Pie_Ate!=null)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite= spr_Pie_Ate;
        }
    }
}
