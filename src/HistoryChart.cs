using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A nation's line on the statistics chart (Nation.historyChart): marks of (year, area) and, after
/// ChartObject.SetPosition, their places in the chart.
/// </summary>
public class HistoryChart
{
    public List<Vector2> marks = new List<Vector2>();
    public List<Vector2> positions = new List<Vector2>();

    public int nmarks { get { return marks.Count; } }

    public void AddMark(float year, float value)
    {
        marks.Add(new Vector2(year, value));
    }
}
