using System.Collections.Generic;
using Xunit;

public class NamesTests
{
    [Fact]
    public void NameCodesPickFromBothLists()
    {
        int[] code = Names.GetRandomNameCode();
        Assert.InRange(code[0], 0, Names.firstName.Count - 1);
        Assert.Equal(Names.firstName[code[0]] + " " + Names.lastName[code[1]], Names.GetNameCodeAsString(code));
        // A first index past the first names reads the last names, skipping the first one.
        Assert.Equal(Names.lastName[1] + " " + Names.lastName[2], Names.ParseNameCode(new[] { Names.firstName.Count, 2 }));
    }

    [Fact]
    public void AllianceNameCountsRomanNumeralMembers()
    {
        Nation.all.Clear();
        var alliance = new Alliance { name = "Pact", ids = new List<int> { 1, 2, 3, 4 } };
        foreach (var (id, name) in new[] { (1, "Gotha Union"), (2, "Gotha Union V"), (3, "Kerier VV"), (4, "Chette State") })
            Nation.all.Add(new Nation { id = id, name = name, alliance = alliance });
        // Two members end in V's, so the letter is 'B' (two without) and the numeral is II.
        Assert.Equal("Pact BII", Names.GetAllianceName(Nation.all[0]));
        Nation.all.Clear();
    }
}
