using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Statistics chart: one line per nation, made of the history marks in each nation's historyChart.
/// </summary>
public class ChartObject : MonoBehaviour
{
    /// <summary>
    /// Nations with a line on the chart, in the order of their first mark.
    /// </summary>
    public List<Nation> nations = new List<Nation>();

    /// <summary>
    /// Marks the nation's current area at the clock's year.
    /// </summary>
    public void CreateMark(Nation n)
    {
        n.historyChart.AddMark(TimeMachine.currentTime.year, n.tiles.Count);
        if (!nations.Contains(n))
            nations.Add(n);
    }

    /// <summary>
    /// Places every mark inside this chart's rectangle: years run along x from the earliest to the
    /// latest mark, areas along y from 0 to the largest.
    /// </summary>
    public void SetPosition()
    {
        float minYear = float.MaxValue, maxYear = float.MinValue, maxValue = 0;
        foreach (Nation n in nations)
        {
            foreach (Vector2 mark in n.historyChart.marks)
            {
                minYear = System.MathF.Min(minYear, mark.x);
                maxYear = System.MathF.Max(maxYear, mark.x);
                maxValue = System.MathF.Max(maxValue, mark.y);
            }
        }

        Rect rect = GetComponent<RectTransform>().rect;
        foreach (Nation n in nations)
        {
            HistoryChart chart = n.historyChart;
            chart.positions.Clear();
            foreach (Vector2 mark in chart.marks)
            {
                float x = maxYear > minYear ? (mark.x - minYear) / (maxYear - minYear) : 0;
                float y = maxValue > 0 ? mark.y / maxValue : 0;
                chart.positions.Add(new Vector2(rect.xMin + x * rect.width, rect.yMin + y * rect.height));
            }
        }
    }
}
