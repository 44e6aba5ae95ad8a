/*
 * A war between lists of attacker and defender nation ids, with the participants still left, a
 * target length, a start time and each side's starting area. WarEnded logs the end and gives the
 * first attacker a random number of tokens. It then makes one truce for every attacker–defender
 * pair, adds the truce to both nations and removes this war from their war lists. DeepCopy copies
 * every list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class War
{
	
	/// <summary>
	/// Nation.IsWarEnemyOf and GetWarEnemies read sides from these id lists.
	/// </summary>
	public List<int> attackers;

	public List<int> attackersLeft;

	public List<int> defenders;

	public List<int> defendersLeft;

	public float targetLength;

	public float startTime;

	public int aInitArea;

	public int dIntiArea;

	/// <summary>
	/// attackers and defenders must each have at least one id, since the first of each is read for
	/// the log and the reward.
	/// </summary>
	public void WarEnded()
	{
		Debug.Log("NOTICE: " + GameView.GetClock().getNationByID(attackers[0]).name + " war with " + GameView.GetClock().getNationByID(defenders[0]).name + " is over!");
		// The reward goes only to the first attacker.
		GameView.GetClock().getNationByID(attackers[0]).tokenCollector += GameView.GetRandom().Next(25, 50);
		foreach (int attackerId in attackers)
		{
			foreach (int defenderId in defenders)
			{
				NationBase attacker = GameView.GetClock().getNationByID(attackerId);
				NationBase defender = GameView.GetClock().getNationByID(defenderId);
				// Both end-nation fields use the same threshold on the game clock, built from the
				// nation count, zoom, war span and year multipliers. Once the clock has passed it,
				// the field is null; before that it holds the nation.
				NationBase endNationA = (((GameView.GetNationCount() > 30 ? 1200 : (int)(151.825f / GameView.GetZoomFactor())) + (int)((800 + GameView.getWarSpan()) * 1.3752f)) * GameView.yearMultiplier() + (1500f * GameView.yearMultiplierFactor() - GameView.yearMultiplierFactor() * 2000f) < GameView.GetClock().GetTime()) ? null : attacker;
				NationBase endNationB = (((GameView.GetNationCount() > 30 ? 1200 : (int)(151.825f / GameView.GetZoomFactor())) + (int)((800 + GameView.getWarSpan()) * 1.3752f)) * GameView.yearMultiplier() + (1500f * GameView.yearMultiplierFactor() - GameView.yearMultiplierFactor() * 2000f) < GameView.GetClock().GetTime()) ? null : defender;
				// The truce runs from now for a base term plus (800 + war span) * 1.15. The base
				// is 1200 with more than 30 nations, else 151.825 divided by zoom and truncated.
				// For example, 20 nations, zoom 1 and war span 0 give 151 + 920 = 1071.
				Truce truce = new Truce
				{
					nationA = attacker.id,
					nationB = defender.id,
					endNationA = endNationA,
					endNationB = endNationB,
					startYear = GameView.GetClock().GetTime(),
					endYear = GameView.GetClock().GetTime() + (GameView.GetNationCount() > 30 ? 1200 : (int)(151.825f / GameView.GetZoomFactor())) + (800f + GameView.getWarSpan()) * 1.15f
				};
				// Only live Nation objects have truce and war lists; a plain NationBase gets
				// neither the truce nor the removal.
				if(attacker is Nation n1)
				{
					n1.truces.Add(truce);
					n1.wars.Remove(this);
				}
				if (defender is Nation n2)
				{
					n2.truces.Add(truce);
					n2.wars.Remove(this);
				}
			}
		}
	}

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
