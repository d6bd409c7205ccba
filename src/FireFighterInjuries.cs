using System;
using UnityEngine;

public static class FirefighterInjuries
{
	/// <summary>
	/// Each of the five major injuries is equally likely, with a one-in-five chance each.
	/// </summary>
	public static Talent GiveMajorInjury()
	{
		// The injuries are built anew on every call, so callers get their own Talent objects.
		Talent[] injuries = {
			StrainedMuscles(),
			CutHand(),
			CrushedFingers(),
			DislocatedShoulder(),
			MinorBurns()
		};

		// Unity's integer Range leaves out the upper bound, so every index stays inside the array.
		int rnd = UnityEngine.Random.Range(0, injuries.Length);

		return injuries[rnd]; 
	}

	public static Talent GiveCriticalInjury()
	{
		Talent[] injuries = {
			EyeTrauma(),
			FracturedBone()
		};

		// Either critical injury has an even one-in-two chance.
		int rnd = UnityEngine.Random.Range(0, injuries.Length);

		return injuries[rnd]; 
	}

	/// <summary>
	/// Multiply merge types scale the current stats, so 0.95 takes 5% off and 1.0 leaves a stat as
	/// it is; two such injuries give 0.95 × 0.95 = 0.9025.
	/// </summary>
	private static Talent StrainedMuscles()
	{
		// The description lists three stats, but the values below also take 5% off extinguishing
		// power and door breaking efficiency.
		return new Talent("Strained Muscles", "-5% Action Speed, Climbing Speed and Carrying Speed",

						new FirefighterStats[]{ 
							new FirefighterStats(
							1.0f,	// health	
							1,		// salary	
							1.0f,	// oxygen	
							1.0f,	// airDamageThreshold	
							0.95f,	// setupSpeed	
							0.95f,	// extinguishingPower	
							0.95f,	// doorBreakingEfficiency	
							0.95f,	// climbingSpeed	
							0.95f,	// carrySpeed	
							StatsMergeType.multiply)	
				        }
					);
	}

	private static Talent CutHand()
	{
		// Going by the values, extinguishing power and door breaking efficiency also fall by 5%,
		// which the description does not say.
		return new Talent("Cut Hand", "-5% Action Speed",

						new FirefighterStats[]{ 
							new FirefighterStats(
							1.0f,	// health	
							1,		// salary	
							1.0f,	// oxygen	
							1.0f,	// airDamageThreshold	
							0.95f,	// setupSpeed	
							0.95f,	// extinguishingPower	
							0.95f,	// doorBreakingEfficiency	
							1.0f,	// climbingSpeed	
							1.0f,	// carrySpeed	
							StatsMergeType.multiply)	
				        }
					);
	}

	private static Talent CrushedFingers()
	{
		// The values below also take 5% off extinguishing power and door breaking efficiency,
		// beyond what the text shows.
		return new Talent("Crushed Fingers", "-5% Action Speed",

						new FirefighterStats[]{ 
							new FirefighterStats(
							1.0f,	// health	
							1,		// salary	
							1.0f,	// oxygen	
							1.0f,	// airDamageThreshold	
							0.95f,	// setupSpeed	
							0.95f,	// extinguishingPower	
							0.95f,	// doorBreakingEfficiency	
							1.0f,	// climbingSpeed	
							1.0f,	// carrySpeed	
							StatsMergeType.multiply)	
				        }
					);
	}

	private static Talent DislocatedShoulder()
	{
		// Extinguishing power and door breaking efficiency also take the 5% cut in the values below.
		return new Talent("Dislocated Shoulder", "-5% Action Speed",

						new FirefighterStats[]{ 
							new FirefighterStats(
							1.0f,	// health	
							1,		// salary	
							1.0f,	// oxygen	
							1.0f,	// airDamageThreshold	
							0.95f,	// setupSpeed	
							0.95f,	// extinguishingPower	
							0.95f,	// doorBreakingEfficiency	
							1.0f,	// climbingSpeed	
							1.0f,	// carrySpeed	
							StatsMergeType.multiply)	
				        }
					);
	}

	private static Talent MinorBurns()
	{
		return new Talent("Minor Burns", "-5% Health",

						new FirefighterStats[]{ 
							new FirefighterStats(
								0.95f,	// health	
								1,		// salary	
								1.0f,	// oxygen	
								1.0f,	// airDamageThreshold	
								1.0f,	// setupSpeed	
								1.0f,	// extinguishingPower	
								1.0f,	// doorBreakingEfficiency	
								1.0f,	// climbingSpeed	
								1.0f,	// carrySpeed	
								StatsMergeType.multiply)	
				        }
					);
	}

	private static Talent EyeTrauma()
	{
		// The description and the values must be kept in step by hand.
		return new Talent("Eye Trauma", "-10% Health, -20% Setup Speed",

						new FirefighterStats[]{ 
							new FirefighterStats(
								0.9f,	// health	
								1,		// salary	
								1.0f,	// oxygen	
								1.0f,	// airDamageThreshold	
								0.8f,	// setupSpeed	
								1.0f,	// extinguishingPower	
								1.0f,	// doorBreakingEfficiency	
								1.0f,	// climbingSpeed	
								1.0f,	// carrySpeed	
								StatsMergeType.multiply)	
				        }
					);
	}

	private static Talent FracturedBone()
	{
		// Of the three critical stats named here, health drops to 0.9 of its current value and so
		// do the two speeds.
		return new Talent("Fractured Bone", "-10% Health, -10% Carrying Speed, -10% Door Breaking Speed",

						new FirefighterStats[]{ 
							new FirefighterStats(
								0.9f,	// health	
								1,		// salary	
								1.0f,	// oxygen	
								1.0f,	// airDamageThreshold	
								1.0f,	// setupSpeed	
								1.0f,	// extinguishingPower	
								0.9f,	// doorBreakingEfficiency	
								1.0f,	// climbingSpeed	
								0.9f,	// carrySpeed	
								StatsMergeType.multiply)	
				        }
					);
	}
}
