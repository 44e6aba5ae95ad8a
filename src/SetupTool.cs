/*
 * One of the scenario setup tools (spawning, terrain, territory). Selecting a tool hands its paint
 * type and brush size to the AreaPainter, which does the painting.
 */
using UnityEngine;

public class SetupTool
{
    public AreaPainter.PaintType paintType;
    public bool isActive;
    /// <summary>
    /// The nation the tool paints for (the territory tool's nation).
    /// </summary>
    public Nation nation;

    public int _currentBrushSize;
    /// <summary>
    /// Brush radius in tiles; a change reaches the painter at once while the tool is active.
    /// </summary>
    public int currentBrushSize
    {
        get { return _currentBrushSize; }
        set
        {
            _currentBrushSize = value;
            if (isActive)
                Select(true);
        }
    }

    public SetupTool(AreaPainter.PaintType paintType)
    {
        this.paintType = paintType;
    }

    /// <summary>
    /// Turning a tool off stops painting only when it is the one painting.
    /// </summary>
    public void Select(bool on)
    {
        isActive = on;

        if (on)
        {
            AreaPainter.Instance.brushSize = _currentBrushSize;
            AreaPainter.Instance.SetPaintType(paintType, _currentBrushSize);
        }
        else if (AreaPainter.Instance.paintType == paintType)
        {
            AreaPainter.Instance.SetPaintType(AreaPainter.PaintType.None);
        }
    }

    /// <summary>
    /// The setup panel names the nation that territory strokes paint for.
    /// </summary>
    public void SetNation(Nation nation)
    {
        this.nation = nation;
        SetupUI.Instance._territoryNation.text = nation.name;
    }
}
