using System;

/// <summary>
/// Peace between two nations after a war, until endYear of game time. The end nations are kept
/// only while the war's end falls within the cutoff that War.WarEnded computes.
/// </summary>
[Serializable]
public class Truce
{
    public int nationA;
    public int nationB;
    public NationBase endNationA;
    public NationBase endNationB;
    public float startYear;
    public float endYear;
}
