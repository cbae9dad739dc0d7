/*
 * Drives a mission panel where each mission climbs three stages, each with a progress threshold
 * read from UtilsGame and a coin payout held here. OnEnable draws every entry from its saved stage
 * index and progress, and ClickRewardMission pays the current stage through dailyReward, saves the
 * next index and redraws the entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionManager : MonoBehaviour {
	public DailyReward dailyReward;
	public List<MissionEmpty> missionEmpties;

	// Also called by UIHomeManager.ClickMission, so the panel shows the saved progress each time it opens.
	public void OnEnable () {
		for(int i = 0; i < missionEmpties.Count; i++) {
			int index = UtilsGame.GetIndexMission(missionEmpties[i].id);
			if(index < 3) {
				int value = UtilsGame.getValueMission(missionEmpties[i].id);
				missionEmpties[i].initMission (value, MissionMax(missionEmpties[i].id));
				if(value >= MissionValue(missionEmpties[i].id, index)) {
					missionEmpties[i].AnimationReward();
				}
			}
			else {
				missionEmpties[i].EndClaimMisson (MissionMax(missionEmpties[i].id));
			}
		}
	}

	public void ClickRewardMission(MissionEmpty empty) {
		if(empty != null && empty.isReward) {
			int index = UtilsGame.GetIndexMission(empty.id);
			// Stage 2 is the last one, so at index 3 all stages are paid and a further click does
			// nothing.
			if(index <= 2) {
				int value = UtilsGame.getValueMission (empty.id);
				if(value >= MissionValue(empty.id, index)) {
					dailyReward.setDataRewardCoin(CoinMission(empty.id, index));
					dailyReward.gameObject.SetActive(true);
					// The index is saved before redrawing: mission 1 at stage 0 pays 100 coins and
					// moves to stage 1, and progress that already meets stage 1's threshold
					// animates again at once.
					UtilsGame.setIndexMission(empty.id, index+1);
					if(index < 2) {
						if(value >= MissionValue(empty.id, index+1)) {
							empty.AnimationReward();
						}
						else {
							empty.initNormalMission();
						}
					}
					else {
						// This is the same value MissionMax returns, so the finished entry matches
						// what OnEnable draws.
						empty.EndClaimMisson (MissionValue(empty.id, 2));
					}
				}
			}
		}
	}

	/// <summary>
	/// Ids outside 1–5 fall through and give 0, a threshold any non-negative progress meets.
	/// </summary>
	int MissionValue (int id, int index) {
		int m = 0;
		switch(id) {
		case 1: m = UtilsGame.mission_01 [index];
			break;
		case 2: m = UtilsGame.mission_02 [index];
			break;
		case 3: m = UtilsGame.mission_03 [index];
			break;
		case 4: m = UtilsGame.mission_04 [index];
			break;
		case 5: m = UtilsGame.mission_05 [index];
			break;
		}
		return m;
	}

	int MissionMax (int id) {
		int m = 0;
		switch(id) {
		case 1: m = UtilsGame.mission_01 [2];
			break;
		case 2: m = UtilsGame.mission_02 [2];
			break;
		case 3: m = UtilsGame.mission_03 [2];
			break;
		case 4: m = UtilsGame.mission_04 [2];
			break;
		case 5: m = UtilsGame.mission_05 [2];
			break;
		}
		return m;
	}

	int[] coin_mission01 = {100, 200, 300};
	int[] coin_mission02 = {300, 500, 1000};
	int[] coin_mission03 = {200, 500, 1000};
	int[] coin_mission04 = {200, 500, 1000};
	int[] coin_mission05 = {500, 1000, 2000};

	/// <summary>
	/// Payouts use the same stage index as the thresholds, so id 2 at stage 1 pays 500; unknown ids
	/// pay 0.
	/// </summary>
	int CoinMission (int id, int index) {
		int c = 0;
		switch (id) {
		case 1: c = coin_mission01 [index];
			break;
		case 2: c = coin_mission02 [index];
			break;
		case 3: c = coin_mission03 [index];
			break;
		case 4: c = coin_mission04 [index];
			break;
		case 5: c = coin_mission05 [index];
			break;
		}
		return c;
	}
}
