/*
 * Shows one bonus offer at a time, rotating through the typed slots in emptiesHannel. Show picks
 * the next slot, skipping the skin slot when no free skins remain. For a skin slot it builds a
 * preview of the next free skin from a saved index. ClickBonus plays a rewarded video, then grants
 * that skin, opens a gift, the spin wheel or the card game. Each path hides winnerObject and
 * rootHannel and shows winnerObject again from its completion callback. The gift path rolls a
 * weighted type and pays either a random skin or 50/100/150 gold.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

/// <summary>
/// Marks an offer slot with the offer type that Show and ClickBonus switch on.
/// </summary>
public class HannelEmpty : MonoBehaviour
{
	public HannelManager.TYPE_HANNEL type;
}

public class HannelManager : MonoBehaviour
{
	public enum TYPE_HANNEL{
		SKILL,
		SPIN,
		GIFT,
		LUCKY
	}
	/// <summary>
	/// Static, so the rotation position is shared by every instance and carries over between
	/// showings; Show advances it once per call.
	/// </summary>
	public static int indexBonus;
	private static int idBonusSkill;

	public GameObject		rootHannel;
	public RectTransform	Root_bonusHannel;

	[Header("Gitf show")]
	public RectTransform	Root_GiftHannel;
	public GameObject		Gift;
	public GameObject		GiftPrefeabs;
	public SkeletonGraphic 	skeletonGraphic;

	public ParticleSystem 	effect;

	public List<HannelEmpty> emptiesHannel;

	private ItemSpinEmpty bonusItem;

	[Header("Dialog Show")]
	public PlayWheelManager 	spinManager;
	public GameObject 			GiftObject;
	public CardManager 			LuckyObject;
	public DailyReward			dailyReward;

	public GameObject 			winnerObject;

	private Coroutine coroutineGift;
	private Coroutine coroutineCoinGift;

	public void Show(){
		rootHannel.transform.localScale = Vector3.zero;
		rootHannel.transform.DOScale(1, 0.3f);

		// Wraps an out-of-range position to 0. For example, with four slots, the fifth Show goes
		// back to slot 0.
		if (indexBonus >= emptiesHannel.Count  || indexBonus < 0 )
		{
			indexBonus = 0;
		}
		// With every free skin owned, the skin slot gives way to the next one.
		if (emptiesHannel[indexBonus].type == TYPE_HANNEL.SKILL && RootManager.Instance.currentDataFree.Count == 0)
		{
			indexBonus = (indexBonus + 1) % emptiesHannel.Count;
		}
		
		var empty = emptiesHannel[indexBonus];
		empty.gameObject.SetActive(true);

		for (int i = 0; i < emptiesHannel.Count; i++)
		{
			if (i != indexBonus)
			{
				emptiesHannel[i].gameObject.SetActive(false);
			}
		}

		switch (empty.type)
		{
			case TYPE_HANNEL.GIFT:
			break;
			case TYPE_HANNEL.LUCKY:
			break;
			case TYPE_HANNEL.SKILL:
				// Clears the previous skin preview. Destroy takes effect at the end of the frame,
				// so iterating the children while destroying them is fine.
				if (Root_bonusHannel != null)
				{
					foreach (RectTransform item in Root_bonusHannel)
					{
						Destroy(item.gameObject);
					}
				}
				
				var type = TYPE_HANNEL.SKILL;
				// The free-skin index is saved under the "SKILL" key. It resets to 0 when it no
				// longer fits the list, for example after the list has shrunk.
				idBonusSkill = UtilsGame.GetIndexBonusWinner(type.ToString());
				if (idBonusSkill >= RootManager.Instance.currentDataFree.Count || idBonusSkill < 0 )
				{
					idBonusSkill = 0;
					type = TYPE_HANNEL.SKILL;
					UtilsGame.SetIndexBonusWinner(type.ToString(), 0);
				}
				
				// Builds the preview from a copy of the free-skin prefab, then sets its data and
				// keeps the prefab reference in prefabs. ClickBonus later grants this same
				// bonusItem, so a SKILL click needs a Show that built it first.
				bonusItem = Instantiate(RootManager.Instance.currentDataFree[idBonusSkill].gameObject, Vector3.zero, Quaternion.identity).GetComponent<ItemSpinEmpty>();
				bonusItem.dataItem = RootManager.Instance.GetDataItem(bonusItem.root_type, bonusItem.type_shop);
				bonusItem.GetComponent<RectTransform>().parent = Root_bonusHannel;
				bonusItem.GetComponent<RectTransform>().localScale = new Vector3(1.6f, 1.6f, 1.6f);
				bonusItem.GetComponent<RectTransform>().localPosition = new Vector3(0, 30, 0);
				bonusItem.prefabs = RootManager.Instance.currentDataFree[idBonusSkill].gameObject;

				// Advanced and saved as soon as the preview is built, so the next SKILL showing
				// previews the next skin whether or not this one was claimed.
				idBonusSkill ++;
				type = TYPE_HANNEL.SKILL;
				UtilsGame.SetIndexBonusWinner(type.ToString(), idBonusSkill);
			break;
			case TYPE_HANNEL.SPIN:
			break;
		}

		indexBonus ++;
	}

	public void ClickBonus(HannelEmpty empty)
	{
		// With no ads instance, the click does nothing.
		if (AdsManager.InstanceAds != null)
		{
			AdsManager.InstanceAds.showVideoReward(()=>
			{
				switch (empty.type)
				{
					case TYPE_HANNEL.SKILL:
						effect.gameObject.SetActive(false);
						effect.gameObject.SetActive(true);
						winnerObject.SetActive(false);
						rootHannel.SetActive(false);
						effect.Play(); 
						dailyReward.setDataRewardItem(bonusItem ,()=>{
							winnerObject.SetActive(true);
							rootHannel.SetActive(false);
						}, false);
						dailyReward.gameObject.SetActive(true);

						// Records the skin as bought, stamps the unlock time as "MM/dd/yyyy hh:mm
						// tt", selects it, and then updates the matching UserObject field.
						UtilsGame.SetBuyItemShop(bonusItem.dataItem._chid_Skin);
						UtilsGame.SetDayItemUnlock(bonusItem.dataItem._chid_Skin, DateTime.Now.ToString("MM/dd/yyyy hh:mm tt"));
						UtilsGame.SetItemSelected(bonusItem.dataItem.root_child_skin, bonusItem.dataItem._chid_Skin);
						ChangedItem(bonusItem);
					break;
					case TYPE_HANNEL.GIFT:
						showGiftHannel();
					break;
					case TYPE_HANNEL.SPIN:
						
						winnerObject.SetActive(false);
						rootHannel.SetActive(false);
						spinManager.gameObject.SetActive(true);
						// Needs a CanvasGroup on the spin object; the wheel starts only after the
						// 0.2 s fade-in completes.
						spinManager.GetComponent<CanvasGroup>().DOFade(1, 0.2f).OnComplete(()=>{
							spinManager.showSpin(()=>{
								winnerObject.SetActive(true);
								rootHannel.SetActive(false);
							});
						});
					break;
					case TYPE_HANNEL.LUCKY:
						winnerObject.SetActive(false);
						rootHannel.SetActive(false);
						LuckyObject.gameObject.SetActive(true);
						LuckyObject.showCard(()=>{
							winnerObject.SetActive(true);
							rootHannel.SetActive(false);
						});
					break;
				}
			});
		}
	}

	void showGiftHannel(){
		rootHannel.SetActive(false);
		GiftObject.SetActive(true);
		winnerObject.SetActive(false);

		int type = 0;
		// Values run 0–999. 0–699 and 930–999 give type 0 (770 in 1000), 702–799 gives type 1,
		// 802–929 gives type 2, and 700–701 or 800–801 give type 3 (4 in 1000). For example, 801
		// gives type 3.
		var random = UnityEngine.Random.Range(0,1000);
		if (random >= 0 && random < 700)
		{
			type = 0;
		}
		else if (random >= 700 && random < 702)
		{
			type = 3;
		}
		else if (random >= 702 && random < 800)
		{
			type = 1;
		}
		else if (random >= 800 && random < 802)
		{
			type = 3;
		}
		else if (random >= 802 && random < 930)
		{
			type = 2;
		}
		else
		{
			type = 0;
		}

		if (coroutineGift != null)
		{
			StopCoroutine(coroutineGift);
			coroutineGift = null;
		}
		
		coroutineGift = StartCoroutine(GetGiftBonus(type));
	}

	IEnumerator GetGiftBonus(int type){
		Gift.SetActive(true);

		// If there are no skins, a type 3 roll pays the 50-gold gift instead.
		if (type == 3 && RootManager.Instance.currentDataSkin.Count > 0)
		{
			// Skin
			if (RootManager.Instance.currentDataSkin.Count > 0)
			{
				// The int Range upper bound is exclusive, so any entry of currentDataSkin may be picked.
				var random = UnityEngine.Random.Range(0, RootManager.Instance.currentDataSkin.Count);
				// The skin copy is built hidden and shown after the chest animation on track 1.
				// The sequence runs 2.5 s of opening and 2 s of display, then shows the reward
				// dialog and records the skin as bought and selected.
				var skinShow = Instantiate(RootManager.Instance.currentDataSkin[random].gameObject, Vector3.zero, Quaternion.identity).GetComponent<RectTransform>();
				skinShow.GetComponent<RectTransform>().parent = Root_GiftHannel;
				skinShow.GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);
				skinShow.GetComponent<RectTransform>().localPosition = Vector3.zero;
				ItemSpinEmpty itemSpin = skinShow.GetComponent<ItemSpinEmpty>();
				itemSpin.dataItem = RootManager.Instance.GetDataItem(itemSpin.type_shop);
				itemSpin.prefabs = RootManager.Instance.currentDataSkin[random].gameObject;
				Root_GiftHannel.gameObject.SetActive(false);
				
				if (SoundManager.Instance != null)
				{
					SoundManager.Instance.PlaySound(SoundManager.TYPE_SOUND.EFFECT, SoundManager.REWARD_COIN, false);
				}

				Gift.SetActive(true);
				if (skeletonGraphic != null)
				{
					skeletonGraphic.AnimationState.SetAnimation(1, "Open Gift2", false);
				}

				yield return new WaitForSeconds(2.5f);

				effect.gameObject.SetActive(false);
				effect.gameObject.SetActive(true);
				Root_GiftHannel.gameObject.SetActive(true);

				if (SoundManager.Instance != null)
				{
					SoundManager.Instance.PlaySound(SoundManager.TYPE_SOUND.EFFECT, SoundManager.REWARD_COIN, false);
				}
				
				yield return new WaitForSeconds(2f);
				dailyReward.setDataRewardItem(itemSpin, ()=>{
					winnerObject.SetActive(true);
					rootHannel.SetActive(false);
				}, false);
				dailyReward.gameObject.SetActive(true);

				UtilsGame.SetBuyItemShop(itemSpin.dataItem._chid_Skin);
				UtilsGame.SetDayItemUnlock(itemSpin.dataItem._chid_Skin, DateTime.Now.ToString("MM/dd/yyyy hh:mm tt"));
				UtilsGame.SetItemSelected(itemSpin.dataItem.root_child_skin, itemSpin.dataItem._chid_Skin);
				ChangedItem(itemSpin);
			}
		}
		else
		{
			// Gold
			int gold = 50;
			// Type 0, and type 3 when no skins exist, keep the default of 50.
			if (type == 1)
			{
				gold = 100;
			}
			else if (type == 2)
			{
				gold = 150;
			}

			Gift.SetActive(true);
			if (skeletonGraphic != null)
			{
				skeletonGraphic.AnimationState.SetAnimation(0, "Open Gift", false);
			}
			
			yield return new WaitForSeconds(1.2f);
			Root_GiftHannel.gameObject.SetActive(true);

			var coin_show = Instantiate(GiftPrefeabs, Vector3.zero, Quaternion.identity).GetComponent<RectTransform>();
			coin_show.GetComponent<RectTransform>().parent = Root_GiftHannel;
			coin_show.GetComponent<RectTransform>().localScale = Vector3.zero;
			coin_show.GetComponent<RectTransform>().localPosition = new Vector3(0, -60, 0);
			// The coin pops in from zero scale with an overshooting ease over 0.5 s.
			coin_show.DOScale(1, 0.5f).SetEase(Ease.OutBack);

			yield return new WaitForSeconds(2f);
			
			// The chest is hidden before the coin dialog, which adds the coins.
			Gift.SetActive(false);
				if (dailyReward != null)
				{
					dailyReward.setDataRewardCoin(gold, ()=>{
						winnerObject.SetActive(true);
						rootHannel.SetActive(false);
					},false);
					dailyReward.gameObject.SetActive(true);
				}
		}
		
		// After one more second, every child of Root_GiftHannel is destroyed and the gift panel is
		// hidden, while the reward dialog stays open.
		yield return new WaitForSeconds(1f);

		foreach (Transform item in Root_GiftHannel)
		{
			Destroy(item.gameObject);
		}

		GiftObject.SetActive(false);
	}

	/// <summary>
	/// Copies the granted item's shop type into the UserObject field for its category; any other
	/// category changes nothing.
	/// </summary>
	void ChangedItem(ItemSpinEmpty empty){
		switch (empty.root_type)
		{
			case UserObject.ROOT_SHOP_VALUE.CAT:
				UserObject.type_cat = empty.type_shop;
			break;
			case UserObject.ROOT_SHOP_VALUE.DOG:
				UserObject.type_dog = empty.type_shop;
			break;
			case UserObject.ROOT_SHOP_VALUE.KINIFE:
				UserObject.type_knife = empty.type_shop;
			break;
			case UserObject.ROOT_SHOP_VALUE.PEN:
				UserObject.type_pen = empty.type_shop;
			break;
			case UserObject.ROOT_SHOP_VALUE.PIE:
				UserObject.type_skill_pie = empty.type_shop;
			break;
			case UserObject.ROOT_SHOP_VALUE.BALL:
				UserObject.type_skill_ball = empty.type_shop;
			break;
		}
	}
}
