/*
 * Builds the Spine skeleton object for a shop item and records that item's star bonus for its
 * character kind. GetSkeletonCharacter looks the item up through RootManager, picks a prefab list
 * by the item's _chid_Skin value, clones the indexed entry, and places the clone at the local
 * origin of the given parent. The per-kind bonus fields are shared state: each call overwrites the
 * field of the kind it builds. _instance is assigned in Awake, so access through it only works
 * once that has run.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class CharacterManager : MonoBehaviour
{
   /// <summary>
   /// Awake sets this to the instance that woke most recently, so a second CharacterManager
   /// replaces the first.
   /// </summary>
   public static CharacterManager _instance;
    [Header("Data mặc định")]
    public CatData m_catData;
    public DogData m_dogData;
    public BallData m_ballData;
    public CakeData m_cakeData;
    public CageData m_cageData;

    [Header("SkeletonAnimation mặc định")]
    public DogSkeleton m_DogSkeleton;
    public CatSkeleton m_CatSkeleton;
    public BallSkeleton m_BallSkeleton;
    public CakeSkeleton m_CakeSkeleton;

    [Header("Bonus point")]
    public int bonusCharacter = 0; // Bonus điểm sao của chú mặc
    /// <summary>
    /// Holds the pencentShop value of the last dog item built by GetSkeletonCharacter; nothing here
    /// resets it, so it keeps an earlier value until another dog item is built, and the same holds
    /// for the cat, ball and pie fields below.
    /// </summary>
    public int bonusCharacter_Dog = 0; // Bonus điểm sao của chú chó
    public int bonusCharacter_Cat = 0; // Bonus điểm sao của chú mèo
    public int bonusCharacter_Ball = 0; // Bonus điểm sao của bóng
    public int bonusCharacter_Pie = 0; // Bonus điểm sao của bánh

    private void Awake()
    {
        _instance = this;
    }
    /// <summary>
    /// Clones the skeleton prefab for the item stored under type_Character and type_shop and
    /// returns it through objChil under trans_parent. When no item is found, nothing is built and
    /// objChil is null.
    /// </summary>
    public void GetSkeletonCharacter(UserObject.ROOT_SHOP_VALUE type_Character , UserObject.SHOP_VALUE type_shop,
        Transform trans_parent, out GameObject objChil)
    {
        GameObject skin = null;
        DataItemShop item = RootManager.Instance.GetDataItem(type_Character, type_shop);
        if (item != null)
        {
            // The prefab is chosen by the stored item's _chid_Skin, not directly by type_shop,
            // which only picks the item to look up. CAT_00 to CAT_05 and DOG_00 to DOG_05 use
            // indices 0 to 5, so those lists need six entries; BALL and PIE use 0 to 4 and need
            // five. For example, DOG_03 clones m_DogSkeleton.list_SkeletonObject[3] and copies the
            // item's pencentShop into bonusCharacter_Dog.
            switch (item._chid_Skin)
            {
                case UserObject.SHOP_VALUE.CAT_00:
                    skin = Instantiate(m_CatSkeleton.list_SkeletonObject[0]);
                    bonusCharacter_Cat = item.pencentShop;
                    break;
                case UserObject.SHOP_VALUE.CAT_01:
                    skin = Instantiate(m_CatSkeleton.list_SkeletonObject[1]);
                    bonusCharacter_Cat = item.pencentShop;
                    break;
                case UserObject.SHOP_VALUE.CAT_02:
                    skin = Instantiate(m_CatSkeleton.list_SkeletonObject[2]);
                    bonusCharacter_Cat = item.pencentShop;
                    break;
                case UserObject.SHOP_VALUE.CAT_03:
                    skin = Instantiate(m_CatSkeleton.list_SkeletonObject[3]);
                    bonusCharacter_Cat = item.pencentShop;
                    break;
                case UserObject.SHOP_VALUE.CAT_04:
                    skin = Instantiate(m_CatSkeleton.list_SkeletonObject[4]);
                    bonusCharacter_Cat = item.pencentShop;
                    break;
                case UserObject.SHOP_VALUE.CAT_05:
                    skin = Instantiate(m_CatSkeleton.list_SkeletonObject[5]);
                    bonusCharacter_Cat = item.pencentShop;
                    break;

                case UserObject.SHOP_VALUE.DOG_00:
                    skin = Instantiate(m_DogSkeleton.list_SkeletonObject[0]);
                    bonusCharacter_Dog = item.pencentShop;
                    break;
                case UserObject.SHOP_VALUE.DOG_01:
                    skin = Instantiate(m_DogSkeleton.list_SkeletonObject[1]);
                    bonusCharacter_Dog = item.pencentShop;
                    break;
                case UserObject.SHOP_VALUE.DOG_02:
                    skin = Instantiate(m_DogSkeleton.list_SkeletonObject[2]);
                    bonusCharacter_Dog = item.pencentShop;
                    break;
                case UserObject.SHOP_VALUE.DOG_03:
                    skin = Instantiate(m_DogSkeleton.list_SkeletonObject[3]);
                    bonusCharacter_Dog = item.pencentShop;
                    break;
                case UserObject.SHOP_VALUE.DOG_04:
                    skin = Instantiate(m_DogSkeleton.list_SkeletonObject[4]);
                    bonusCharacter_Dog = item.pencentShop;
                    break;
                case UserObject.SHOP_VALUE.DOG_05:
                    skin = Instantiate(m_DogSkeleton.list_SkeletonObject[5]);
                    bonusCharacter_Dog = item.pencentShop;
                    break;
                  // BIG BALL
                case UserObject.SHOP_VALUE.BALL_00:
                    skin = Instantiate(m_BallSkeleton.list_SkeletonObject[0]);
                    bonusCharacter_Ball = item.pencentShop;
                    break;
                case UserObject.SHOP_VALUE.BALL_01:
                    skin = Instantiate(m_BallSkeleton.list_SkeletonObject[1]);
                    bonusCharacter_Ball = item.pencentShop;
                    break;
                case UserObject.SHOP_VALUE.BALL_02:
                    skin = Instantiate(m_BallSkeleton.list_SkeletonObject[2]);
                    bonusCharacter_Ball = item.pencentShop;
                    break;
                case UserObject.SHOP_VALUE.BALL_03:
                    skin = Instantiate(m_BallSkeleton.list_SkeletonObject[3]);
                    bonusCharacter_Ball = item.pencentShop;
                    break;
                case UserObject.SHOP_VALUE.BALL_04:
                    skin = Instantiate(m_BallSkeleton.list_SkeletonObject[4]);
                    bonusCharacter_Ball = item.pencentShop;
                    break;
                    // PIE
                case UserObject.SHOP_VALUE.PIE_00:
                    skin = Instantiate(m_CakeSkeleton.list_SkeletonObject[0]);
                    bonusCharacter_Pie = item.pencentShop;
                    break;
                case UserObject.SHOP_VALUE.PIE_01:
                    skin = Instantiate(m_CakeSkeleton.list_SkeletonObject[1]);
                    bonusCharacter_Pie = item.pencentShop;
                    break;
                case UserObject.SHOP_VALUE.PIE_02:
                    skin = Instantiate(m_CakeSkeleton.list_SkeletonObject[2]);
                    bonusCharacter_Pie = item.pencentShop;
                    break;
                case UserObject.SHOP_VALUE.PIE_03:
                    skin = Instantiate(m_CakeSkeleton.list_SkeletonObject[3]);
                    bonusCharacter_Pie = item.pencentShop;
                    break;
                case UserObject.SHOP_VALUE.PIE_04:
                    skin = Instantiate(m_CakeSkeleton.list_SkeletonObject[4]);
                    bonusCharacter_Pie = item.pencentShop;
                    break;
            }
            // Assigning parent keeps the clone's world position, so localPosition is then zeroed
            // to move it onto the parent's origin.
            skin.transform.parent = trans_parent;
            skin.transform.localPosition = new Vector3(0f, 0f, 0f);
            // Every clone gets this same name, so several clones under one parent can't be told
            // apart by name.
            skin.name = "skeletonChild";
        }
        objChil = skin;

    }
}
