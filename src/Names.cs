/*
 * Builds display names from two word lists filled once by the static constructor. A name code is a
 * pair of indices, one into each list, and it is turned back into text by joining the two entries
 * with a space. Alliance member names take the alliance name and add a letter and a Roman-numeral
 * suffix worked out from the member count.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Names
{
	public static List<string> firstName = new List<string>();
	public static List<string> lastName = new List<string>();

	public static string GetAllianceName(Nation nation){
		List<Nation> members = AllianceManager.Instance.GetAlliance(nation).members;
		// Counts members whose name has at least two space-separated words and whose last word is
		// shorter than 4 characters and contains only 'V'. For example, members "Foo V", "Bar VV"
		// and "Baz" give 2. An empty last word, from a trailing space, also passes both tests.
		int nationsWithRomanNumerals = members.FindAll(m => (m.name.Split(' ') is string[] split) && split.Length > 1 && split[split.Length-1].Length < 4 && split[split.Length-1].Replace("V", "").Length == 0).Count;
		// Letter is 'A' plus (members − counted − 1). With 3 members of which 1 is counted, 65 + 1
		// gives 'B'. The counted number goes to Utility.ToRomanNumerals.
		return AllianceManager.Instance.GetAlliance(nation).allianceName + ' ' + System.Convert.ToChar(65 + (members.Count - nationsWithRomanNumerals - 1)) + Utility.ToRomanNumerals(nationsWithRomanNumerals);
	}

	public static int[] GetRandomNameCode(){
		// The integer Random.Range excludes its upper bound, so each index falls in [0, Count) of
		// its list.
		return new int[] { UnityEngine.Random.Range(0, firstName.Count), UnityEngine.Random.Range(0, lastName.Count) };
	}

	/// <summary>
	/// Reads both lists directly, so code[0] must be below firstName.Count, unlike ParseNameCode.
	/// </summary>
	public static string GetNameCodeAsString(int[] code){
		return firstName[code[0]] + " " + lastName[code[1]];
	}

	/// <summary>
	/// A first index past the end of firstName is read from lastName, shifted by Count − 1. With 29
	/// first names, code {29, 5} gives lastName[1] + " " + lastName[5], which is "Triangulum
	/// Khanate".
	/// </summary>
	public static string ParseNameCode(int[] code){
		if (code[0] < firstName.Count)
			return firstName[code[0]] + " " + lastName[code[1]];
		else
			return lastName[code[0] - firstName.Count + 1] + " " + lastName[code[1]];
	}

	/// <summary>
	/// Runs once before the class is first used. The order of the Add calls fixes which entry each
	/// code index means. "State" and "Empire" appear more than once, so different codes can give
	/// the same text.
	/// </summary>
	static Names()
    {
        firstName.Add("Aamina");
		firstName.Add("Guiglo");
		firstName.Add("Empyreo");
		firstName.Add("The Iskanderian");
		firstName.Add("Facundo");
		firstName.Add("Sriidaa");
		firstName.Add("Kouagatan");
		firstName.Add("Gotha");
		firstName.Add("Wökingham");
		firstName.Add("Gultabshi");
		firstName.Add("Kerier");
		firstName.Add("Phenixinne");
		firstName.Add("The Cuartel");
		firstName.Add("Sacadoro");
		firstName.Add("Estimulo");
		firstName.Add("Guardald");
		firstName.Add("Waradim");
		firstName.Add("The Divine Republic");
		firstName.Add("The Kingdom of Golems");
		firstName.Add("The People's State");
		firstName.Add("The Sovereign Commune");
		firstName.Add("The Synthetic Soul USSR");
		firstName.Add("Independent Mechanicstania");
		firstName.Add("The InterProletariat Zone");
		firstName.Add("Prnthipore");
		firstName.Add("Aubersham");
		firstName.Add("El Cuartel");
		firstName.Add("The Ikaboki");
		firstName.Add("Chette");

		lastName.Add("Steadfastness");
		lastName.Add("Triangulum");
		lastName.Add("Reunion");
		lastName.Add("People's Clan");
		lastName.Add("Gridlandland");
		lastName.Add("Khanate");
		lastName.Add("Resistance");
		lastName.Add("Craftlands");
		lastName.Add("Post-Post-Modernian Empire");
		lastName.Add("Acropolis of the Many-Headlily");
		lastName.Add("New Order");
		lastName.Add("Holy Cross Community");
		lastName.Add("Domination");
		lastName.Add("Village");
		lastName.Add("Facade");
		lastName.Add("Authority");
		lastName.Add("State");
		lastName.Add("Civilization");
		lastName.Add("Imperium");
		lastName.Add("Union");
		lastName.Add("Republic");
		lastName.Add("Board");
		lastName.Add("State");
		lastName.Add("Empire");
		lastName.Add("State");
		lastName.Add("School of Handicrafts");
		lastName.Add("Dominium");
		lastName.Add("Empire");
		lastName.Add("Branch");
    }
}
