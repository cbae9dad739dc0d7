/*
 * Runs a card-picking minigame. showCard resets the card slots, allows two picks, loads a saved
 * pick counter and starts the deal animation. Picking opens once the animation ends. Each pick in
 * ClickedCard reveals a reward card, either a fixed 500 or 250 card at certain counter values or a
 * weighted random card. It then starts a reveal coroutine that pulses and hides the card, adds
 * coins and reopens picking. The counter is stored in PlayerPrefs, so the fixed rewards continue
 * across showings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class CardManager : MonoBehaviour
{
	/// <summary>
	/// Reward kinds, matched against each CardObject's type_card in cardData to find the card to
	/// reveal.
	/// </summary>
	public enum TYPE_CARD{
		TY_NODE = 0,
		TY_50 = 1,
		TY_100 = 2,
		TY_150 = 3,
		TY_250 = 4,
		TY_500 = 5
	}

	public RectTransform rectRoot;

	public CardEmpty[] cardEmpties;
	public List<Button> btnCardEmpties;

	public List<CardObject> cardData;

	public ParticleSystem effect;

	public Sprite spOpenCard;
	public Sprite spCloseCard;

	private Coroutine coroutine;
	private Coroutine coroutineOpen;

	private int numClick;
	/// <summary>
	/// Saved total of picks across all showings. It is loaded in showCard, saved after every pick,
	/// and its value chooses the fixed rewards in ClickedCard.
	/// </summary>
	private int countClickCard;

	private Action onComplete;

	public DialogManager dialogManager;

	/// <summary>
	/// Set at the end of the deal and again when each reveal starts its pulse, and cleared on each
	/// pick, so a second pick must wait about one second after the first.
	/// </summary>
	private bool canPick;

	public void showCard(Action action){
		foreach (var item in cardEmpties)
		{
			item.gameObject.SetActive(true);
			item.gameObject.transform.localScale = Vector3.one;
			item.initReset(spCloseCard);
		}
		// Two picks per showing. Each pick counts numClick down; at zero the reveal runs onComplete
		// once and closes the dialog.
		numClick = 2;
		onComplete = action;
		countClickCard = GetValueRandomCard();
		// Stops an earlier deal still running, so two animations never drive the same cards.
		if (coroutine != null)
		{
			StopCoroutine(coroutine);
			coroutine = null;
		}

		coroutine = StartCoroutine(AnimationCard());
	}

	/// <summary>
	/// Slides the root in from y=1500, gathers every card to x=0, then shakes cards 0, 1, 3 and 4
	/// while card 2 stays in the centre. Five loops of 0.15 + 0.15 s take 1.5 s, so the 1.6 s wait
	/// lets them finish before the cards spread to ±343 and ±680.
	/// </summary>
	IEnumerator AnimationCard()
	{
		rectRoot.localPosition = new Vector3(0, 1500, 0);
		rectRoot.DOAnchorPosY(0, 0.3f);

		yield return new WaitForSeconds(0.3f);

		for (int i = 0; i < cardEmpties.Length; i++)
		{
			cardEmpties[i].imgCard.rectTransform.DOAnchorPosX(0, 0.2f);
		}
		yield return new WaitForSeconds(0.2f);

		Sequence seq = DOTween.Sequence();
		seq.Append(cardEmpties[0].imgCard.rectTransform.DOAnchorPosX(-150, 0.15f));
		seq.Append(cardEmpties[0].imgCard.rectTransform.DOAnchorPosX(0, 0.15f));
		seq.SetLoops(5);
		seq.SetAutoKill(true);
		seq.Play();

		Sequence seq1 = DOTween.Sequence();
		seq1.Append(cardEmpties[1].imgCard.rectTransform.DOAnchorPosX(150, 0.15f));
		seq1.Append(cardEmpties[1].imgCard.rectTransform.DOAnchorPosX(0, 0.15f));
		seq1.SetLoops(5);
		seq1.SetAutoKill(true);
		seq1.Play();
		
		Sequence seq2 = DOTween.Sequence();
		seq2.Append(cardEmpties[4].imgCard.rectTransform.DOAnchorPosX(-150, 0.15f));
		seq2.Append(cardEmpties[4].imgCard.rectTransform.DOAnchorPosX(0, 0.15f));
		seq2.SetLoops(5);
		seq2.SetAutoKill(true);
		seq2.Play();

		Sequence seq3 = DOTween.Sequence();
		seq3.Append(cardEmpties[3].imgCard.rectTransform.DOAnchorPosX(150, 0.15f));
		seq3.Append(cardEmpties[3].imgCard.rectTransform.DOAnchorPosX(0, 0.15f));
		seq3.SetLoops(5);
		seq3.SetAutoKill(true);
		seq3.Play();

		yield return new WaitForSeconds(1.6f);
		
		cardEmpties[0].imgCard.rectTransform.DOAnchorPosX(-680, 0.3f);
		cardEmpties[1].imgCard.rectTransform.DOAnchorPosX(-343, 0.3f);
		cardEmpties[3].imgCard.rectTransform.DOAnchorPosX(343, 0.3f);
		cardEmpties[4].imgCard.rectTransform.DOAnchorPosX(680, 0.3f);

		// Picks open as the 0.3 s spread begins, while the cards are still moving.
		canPick = true;
		yield return 0;
	}

	public void ClickedCard(CardEmpty empty){
		if(numClick>0 && canPick)
		{
			canPick = false;
			numClick --;
			effect.gameObject.SetActive(false);
			// Turning the effect object off and on restarts it before it is moved to the clicked
			// card and played.
			effect.gameObject.SetActive(true);
			effect.transform.position = empty.imgCard.transform.position;
			effect.Play();

			// The counter is read before it is incremented. A first-ever pick (0) always gives the
			// 500 card, and 3, 6 and 20 give 250. If cardData has no card of that type, nothing is
			// revealed, but the pick and the counter still advance.
			if (countClickCard == 0 || countClickCard == 15)
			{
				var card_500 = cardData.Where(x=>x.type_card == TYPE_CARD.TY_500).FirstOrDefault();
				if (card_500!=null)
				{
					empty.initCard(spOpenCard, card_500);

					// A new pick can arrive during the previous reveal's final 1.5 s wait.
					// Stopping that reveal leaves the end-of-picks check to the new one.
					if (coroutineOpen != null)
					{
						StopCoroutine(coroutineOpen);
						coroutineOpen = null;
					}
					
					coroutineOpen = StartCoroutine(showCard(empty, card_500.value));
				}
			}
			else if (countClickCard == 3 || countClickCard == 20 || countClickCard == 6)
			{
				var card_250 = cardData.Where(x=>x.type_card == TYPE_CARD.TY_250).FirstOrDefault();
				if (card_250!=null)
				{
					empty.initCard(spOpenCard, card_250);
					
					if (coroutineOpen != null)
					{
						StopCoroutine(coroutineOpen);
						coroutineOpen = null;
					}
					
					coroutineOpen = StartCoroutine(showCard(empty, card_250.value));
				}
			}
			else
			{
				TYPE_CARD type = TYPE_CARD.TY_NODE;
				// The int overload excludes the upper bound, so values run 1–999. 1–699 gives 50,
				// 700–804 gives 250, 805–929 gives 100, 930–931 gives 500 and 932–999 gives 150.
				// For example, 931 gives TY_500.
				var random = UnityEngine.Random.Range(1,1000);

				if (random >= 1 && random < 700)
				{
					type = TYPE_CARD.TY_50;
				}
				else if (random >= 700 && random < 805)
				{
					type = TYPE_CARD.TY_250;
				}
				else if (random >= 805 && random < 930)
				{
					type = TYPE_CARD.TY_100;
				}
				else if (random >= 930 && random < 932)
				{
					type = TYPE_CARD.TY_500;
				}
				else
				{
					type = TYPE_CARD.TY_150;
				}

				var card_random = cardData.Where(x=>x.type_card == type).FirstOrDefault();
				if (card_random!=null)
				{
					empty.initCard(spOpenCard, card_random);

					if (coroutineOpen != null)
					{
						StopCoroutine(coroutineOpen);
						coroutineOpen = null;
					}
					
					coroutineOpen = StartCoroutine(showCard(empty, card_random.value));
				}
			}

			countClickCard ++;

			SetValueCard(countClickCard);
		}
	}
	
	public static int GetValueRandomCard()
	{
		// The key joins a fixed prefix with the app identifier. A fresh install reads 0.
		return PlayerPrefs.GetInt("random_key_ok"+Application.identifier, 0);
	}

	public static void SetValueCard(int value)
	{
		PlayerPrefs.SetInt("random_key_ok"+Application.identifier, value);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Overload of the public showCard, run as a coroutine per reveal. The pulse takes 4×0.15 + 0.3
	/// = 0.9 s. Its completion handler, attached to the whole sequence, spawns coins at the card's
	/// position and hides the slot.
	/// </summary>
	IEnumerator showCard(CardEmpty empty, int value){
		if (SoundManager.Instance != null)
		{
			SoundManager.Instance.PlaySound(SoundManager.TYPE_SOUND.EFFECT, SoundManager.REWARD_COIN, false);
		}

		yield return new WaitForSeconds(1f);

		Sequence pulse = DOTween.Sequence();
		pulse.Append(empty.imgCard.transform.DOScale(1.2f, 0.15f));
		pulse.Append(empty.imgCard.transform.DOScale(1, 0.15f));
		pulse.Append(empty.imgCard.transform.DOScale(1.1f, 0.15f));
		pulse.Append(empty.imgCard.transform.DOScale(1, 0.15f));
		pulse.Append(empty.imgCard.transform.DOScale(0, 0.3f)).OnComplete(()=> {
				RootManager.Instance.AddCoinAnimation(0, value, empty.imgCard.transform.position);
				empty.gameObject.SetActive(false);
		});
		pulse.SetLoops(1);
		pulse.SetAutoKill(true);
		pulse.Play();
		canPick = true;
		yield return new WaitForSeconds(1.5f);
		if (numClick <= 0)
		{
			// Closing depends on onComplete being set, and clearing it means a later reveal cannot
			// run it twice.
			if (onComplete != null)
			{
				onComplete();
				onComplete = null;
				dialogManager.CloseDialog();
			}
		}
		yield return 0;
	}
}
