using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Attacker and defender sides by nation id, with start time and initial areas.
/// </summary>
[Serializable]
public class War
{
	
	public List<int> attackers;

	public List<int> attackersLeft;

	public List<int> defenders;

	public List<int> defendersLeft;

	public float targetLength;

	public float startTime;

	public int aInitArea;

	public int dIntiArea;

	/// <summary>
	/// Gives every attacker/defender pair a truce and removes this war from both nations' lists;
	/// both sides must be non-empty.
	/// </summary>
	public void WarEnded()
	{
		Debug.Log("NOTICE: " + GameView.GetClock().getNationByID(attackers[0]).name + " war with " + GameView.GetClock().getNationByID(defenders[0]).name + " is over!");
		GameView.GetClock().getNationByID(attackers[0]).tokenCollector += GameView.GetRandom().Next(25, 50);
		foreach (int num in attackers)
		{
			foreach (int num2 in defenders)
			{
				NationBase nationBase = GameView.GetClock().getNationByID(num);
				NationBase nationBase2 = GameView.GetClock().getNationByID(num2);
				// Once game time passes the cutoff the truce ends without a nation reference; it
				// is null on both sides.
				NationBase nationBase3 = (((GameView.GetNationCount() > 30 ? 1200 : (int)(151.825f / GameView.GetZoomFactor())) + (int)((800 + GameView.getWarSpan()) * 1.3752f)) * GameView.yearMultiplier() + (1500f * GameView.yearMultiplierFactor() - GameView.yearMultiplierFactor() * 2000f) < GameView.GetClock().GetTime()) ? null : nationBase;
				NationBase nationBase4 = (((GameView.GetNationCount() > 30 ? 1200 : (int)(151.825f / GameView.GetZoomFactor())) + (int)((800 + GameView.getWarSpan()) * 1.3752f)) * GameView.yearMultiplier() + (1500f * GameView.yearMultiplierFactor() - GameView.yearMultiplierFactor() * 2000f) < GameView.GetClock().GetTime()) ? null : nationBase2;
				Truce item = new Truce
				{
					nationA = nationBase.id,
					nationB = nationBase2.id,
					endNationA = nationBase3,
					endNationB = nationBase4,
					startYear = GameView.GetClock().GetTime(),
					endYear = GameView.GetClock().GetTime() + (float)(GameView.GetNationCount() > 30 ? 1200 : (int)(151.825f / GameView.GetZoomFactor())) + (800f + GameView.getWarSpan()) * 1.15f
				};
				if(nationBase is Nation n1)
				{
					n1.truces.Add(item);
					n1.wars.Remove(this);
				}
				if (nationBase2 is Nation n2)
				{
					n2.truces.Add(item);
					n2.wars.Remove(this);
				}
			}
		}
	}

	/// <summary>
	/// Lists are copied so the copy's sides are independent.
	/// </summary>
	public War DeepCopy()
	{
        return new War
        {
            attackers = new List<int>(this.attackers),
            attackersLeft = new List<int>(this.attackersLeft),
            defenders = new List<int>(this.defenders),
            defendersLeft = new List<int>(this.defendersLeft),
            targetLength = this.targetLength,
            startTime = this.startTime,
            aInitArea = this.aInitArea,
            dIntiArea = this.dIntiArea
        };
    }
}
