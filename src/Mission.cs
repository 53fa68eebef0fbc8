/*
 * Holds per-level tables as plain data, each indexed by level − 1: texts, time limits, lap counts,
 * money rewards and missionAI values. It also holds car prices and which of the four cars is
 * owned. It is not a MonoBehaviour, and each new Mission starts from these defaults, so a BuyCar
 * change lasts only as long as that instance.
 */
using UnityEngine;

public class Mission {
	public string defaultString = "SELECT YOUR LEVEL !!!" +
		"\nNOTE : TAP THE IMAGE TO VIEW MISSION'S DETAIL";
	public string selectAgain = "THIS IS LOCKED LEVEL";
	public string[] mission = { 
		"You have to conquer and finish the steep terrain in 60 seconds.",
		"You have to overcome the sloping road and some obstacles. Make sure that you finish stage ahead in 60 seconds.",
		"You have 60 second to overcome and finish the sloping roads. Use Nitro to speed up faster.",
		"In 90 seconds, you have to run across the slope and conquer a required height. Do not forget to use Nitro to speed up your mision.",
		"Overcome the slopes, avoid burning places and finish your mission in 60 seconds.",
		"You have 60 seconds to pass a strait road, because the two roadsides is abyss. Be careful, or you'll fall down",
		"Your mission is overcome the terrain with flowing waterfall in 90 seconds.",
		"You just have 30 seconds to conquer and safely finish the terrain as quickly as possible.",
		"With slanting terrain and numerous obstacles, you have to overcome all and finish in 60 seconds. ",
		"You must conquer a required height, pass the slopes and avoid the obstacles on the road. You have 90 seconds to finish all."};
	/// <summary>
	/// Level 10 is 90 here but 60 in GameManager's text, so the two sources can differ.
	/// </summary>
	public int[] timeMission =  { 60, 60, 60, 90, 60, 60, 90, 30, 60, 90};
	/// <summary>
	/// Each per-level array has ten entries parallel to mission; index 0 is level 1.
	/// </summary>
	public int[] lapMission =  { 2, 1, 1, 2, 2, 3, 1, 2, 2, 4 };
	/// <summary>
	/// Four prices parallel to MyCars; car 0 costs nothing and is owned from the start.
	/// </summary>
	public int[] moneyPriceCar = {0,1000, 5000,10000};
	public int[] moneyMission =  { 500, 600, 700, 800, 900, 1000, 1100, 1200, 1300, 1400};
	public int[] missionAI =  { 0, 1, 2, 0, 0, 4 , 0, 6 , 0, 0 };
	public string[] status = { "AI WIN", "TIME OUT"};
	public bool[] MyCars= { true, false, false, false };

	public void BuyCar(int curCar)
	{
		// There is no bounds check; curCar must be 0..3 or the array access throws.
		MyCars [curCar] = true;
	}

}
