/*
 * Map editor brush that turns held input into edits on the tile grid. The paint type chosen
 * through SetPaintType decides what a stroke does: spawn nations through the server, place cities,
 * change terrain, or add, remove and restore territory borders. While painting, Update paints the
 * tile under the pointer each frame. When the camera's orthographic size is above 2, it also
 * paints every tile in the square brush around that tile. Territory edits are sent at once only
 * while the colour picker is closed; otherwise they wait until it closes. The brush mesh is
 * rebuilt to match the brush size.
 */
using System.Collections.Generic;
using UnityEngine;

public class AreaPainter : MySingleton<AreaPainter>
{
    public enum PaintType { None, Nation, City, Terrain, Territory };
    public PaintType _paintType = PaintType.None;
    /// <summary>
    /// The setter broadcasts through ActionService on every assignment, even an unchanged one.
    /// SetPaintType can therefore broadcast twice in one call: first the requested type, then None.
    /// </summary>
    public PaintType paintType
    {
        get => _paintType;
        set
        {
            _paintType = value;
            ActionService.PaintTypeChanged(_paintType);
        }
    }
    /// <summary>
    /// When on, territory strokes restore borders instead of adding or removing them.
    /// </summary>
    public bool territoryEraseOn = false;
    /// <summary>
    /// When on, a stroke on an unowned tile adds a border only where borderGraphic is -1, and never
    /// removes one.
    /// </summary>
    public bool dontPaintOverExisting;
    public bool spawnCitiesAsCores = false;

    /// <summary>
    /// Must be assigned with a MeshFilter, because Start and SetPaintType rebuild its mesh and set
    /// its scale.
    /// </summary>
    [SerializeField] public Transform brush = null;
    /// <summary>
    /// Brush radius in tiles. The stroke covers a square 2·brushSize+1 tiles wide, so 2 gives 5×5.
    /// </summary>
    public int brushSize = 0;
    public LandTile.Type selectedTerrain = LandTile.Type.Land;
    public InputControls.MapClickingActions inputs;

    public override void Awake()
    {
        base.Awake();
        // Created in Awake because OnEnable, which enables it, runs right after Awake on the same
        // object.
        inputs = new InputControls.MapClickingActions();       
    }

    public void OnEnable()
    {
        inputs.Enable();
    }

    public void OnDisable()
    {
        inputs.Disable();
    }
        
    public void Start()
    {
        // Builds the first mesh from the brushSize field.
        UpdateBrushMesh(brushSize);
    }

    public void Update()
    {
        // Nothing runs while the paint type is None. The brush and paint type are checked again
        // below before any work.
        if (!IsPainting()) return;
        // A stroke is held input: the left button (the Dragging input) is down.
        if (!Input.GetMouseButton(0)) return;
        if (brush != null)
        {
            if (paintType != PaintType.None)
            {
                MapUtils.ClickTarget target = MapUtils.GetClickTarget(out Vector3 worldPosition);
                // Strokes stop whenever the pointer is over UI, off the grid or over a non-land
                // tile.
                if (target != MapUtils.ClickTarget.Map) return;
                
                // The centre tile is painted first. At orthographic size 2 or less, it is the only
                // tile the stroke touches.
                Paint(worldPosition);

                // Zoomed out, the whole square is painted, and the centre tile is painted a second
                // time inside the loop.
                if (Camera.main.orthographicSize > 2f)
                {
                    // Area painting
                    int x, y;
                    Map.grid.GetXY(worldPosition, out x, out y);
                    for (int yy = y - brushSize; yy <= y + brushSize; ++yy)
                    {
                        for (int xx = x - brushSize; xx <= x + brushSize; ++xx)
                        {
                            // IsSpawningNations is also true for Terrain, so nation, city and
                            // terrain strokes all touch only the centre tile.
                            if (IsSpawningNations() || IsSpawningCities())
                            {
                                continue;
                            }

                            // When the brush is wider than one tile, territory painting skips
                            // tiles whose battalion type counts as a road for Road.IsRoad. Tiles
                            // with no battalion are checked as Battalion.Type.City.
                            if (IsPaintingTerritory() && brushSize > 0)
                            {
                                if (Road.IsRoad(Map.grid.GetValue(xx, yy).battalion?.type ?? Battalion.Type.City))
                                {
                                    continue;
                                }
                            }

                            Paint(Map.grid.GetWorldPosition(xx, yy));
                        }
                    }
                }
            }
        }           
    }

    /// <summary>
    /// Handles one click on tile t. Nation spawns through DoManualSpawn, and Territory restores the
    /// borders of t's nation or of t itself. City and Terrain do nothing. The map is re-rendered
    /// afterwards in every case.
    /// </summary>
    public void PerformClick(LandTile t)
    {
        switch (paintType)
        {
            case PaintType.None:
                break;
            case PaintType.Nation:
                DoManualSpawn(t);
                break;
            case PaintType.City:
                break;
            case PaintType.Terrain:
                break;
            case PaintType.Territory:
                if (t.nation != null)
                {
                    // The edit is sent at once when the pointer is over UI or the colour picker is
                    // closed. Otherwise it is queued on the picker's close and both conditions are
                    // checked again then. Every border edit in this class uses this same pattern.
                    if (MapUtils.isMouseOverUISimple() || !UIService.Instance.colorPicker.isOpen)
                    {
                        Server.ClientBorderModify(t.nation, LandTile.BorderModifyMode.Restore);
                    }
                    else
                    {
                        UIService.Instance.colorPicker.OnClosed(() =>
                        {
                            if (MapUtils.isMouseOverUISimple() || !UIService.Instance.colorPicker.isOpen)
                            {
                                Server.ClientBorderModify(t.nation, LandTile.BorderModifyMode.Restore);
                            }
                        });
                    } 
                }
                else
                {
                    if (MapUtils.isMouseOverUISimple() || !UIService.Instance.colorPicker.isOpen)
                    {
                        Server.ClientBorderModify(t, LandTile.BorderModifyMode.Restore);
                    }
                    else
                    {
                        UIService.Instance.colorPicker.OnClosed(() =>
                        {
                            if (MapUtils.isMouseOverUISimple() || !UIService.Instance.colorPicker.isOpen)
                            {
                                Server.ClientBorderModify(t, LandTile.BorderModifyMode.Restore);
                            }
                        });
                    }
                }
                break;
        }

        MapRender.Instance.RenderVisual(MapRender.VisualMode.Map);
    }
    
    public bool IsPainting()
    {
        return paintType != PaintType.None;
    }

    public bool IsPaintingTerritory()
    {
        if (IsPainting())
        {
            if (paintType == PaintType.Territory)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsPaintingTerrain()
    {
        if (IsPainting())
        {
            if (paintType == PaintType.Terrain)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True for Terrain as well as Nation. This makes IsSpawningCities return false for both, and
    /// keeps terrain strokes to the centre tile in Update.
    /// </summary>
    public bool IsSpawningNations()
    {
        if (IsPainting())
        {
            if (paintType == PaintType.Nation)
            {
                return true;
            }
            if (paintType == PaintType.Terrain)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns false whenever IsSpawningNations is true, so City painting is the case that returns
    /// true here.
    /// </summary>
    public bool IsSpawningCities()
    {
        if (IsSpawningNations())
        {
            return false;
        }
        
        if (IsPainting())
        {
            if (paintType == PaintType.Terrain)
            {
                return false;
            }

            if (paintType == PaintType.City)
            {
                return true;
            }

            if (Settings.spawnCitiesAsCores)
            {
                if (paintType == PaintType.Nation)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Also true while NationSpawner.active is set, even when no paint type is chosen.
    /// </summary>
    public bool IsActive()
    {
        return IsPainting() || NationSpawner.active;
    }

    public void DoManualSpawn(LandTile location)
    {
        // No spawn is sent when the pointer is over UI or the cursor is not in selection mode.
        if (MapUtils.isMouseOverUISimple()) return;
        if (!CursorMode.IsSelection()) return;

        Server.ClientManualSpawn(location);
    }

    /// <summary>
    /// Turns the world position into a cell and applies the current mode to that one tile. City
    /// placement is checked first, then territory, then terrain.
    /// </summary>
    public void Paint(Vector3 worldPosition)
    {
        int x, y;
        Map.grid.GetXY(worldPosition, out x, out y);
        
        if (IsSpawningCities())
        {
            LandTile landTile = Map.grid.GetValue(x, y);
            // A city needs a land tile with no city and no wasteland. An owned tile asks the
            // server to add it for the owner, and an unowned tile gets the city directly here.
            if (landTile.IsLand() && landTile.city == null && !landTile.HasWasteland())
            {
                if (landTile.nation != null)
                {
                    Server.ClientAddCity(landTile.nation, landTile);
                }
                else
                {
                    landTile.AddCity();
                }
            }           
        }
        else if (IsPaintingTerritory())
        {
            LandTile landTile = Map.grid.GetValue(x, y);
            if (landTile.IsLand())
            {
                // Erase mode restores borders: for the owning nation on an owned tile, or for the
                // tile itself when unowned.
                if (territoryEraseOn)
                {
                    if (landTile.nation != null)
                    {
                        if (MapUtils.isMouseOverUISimple() || !UIService.Instance.colorPicker.isOpen)
                        {
                            Server.ClientBorderModify(landTile.nation, LandTile.BorderModifyMode.Restore);
                        }
                        else
                        {
                            // The callback reads landTile.nation when the picker closes, not when
                            // it is queued, so it acts on whichever nation owns the tile at that
                            // moment.
                            UIService.Instance.colorPicker.OnClosed(() =>
                            {
                                if (MapUtils.isMouseOverUISimple() || !UIService.Instance.colorPicker.isOpen)
                                {
                                    Server.ClientBorderModify(landTile.nation, LandTile.BorderModifyMode.Restore);
                                }
                            });
                        }
                    }
                    else
                    {
                        if (MapUtils.isMouseOverUISimple() || !UIService.Instance.colorPicker.isOpen)
                        {
                            Server.ClientBorderModify(landTile, LandTile.BorderModifyMode.Restore);
                        }
                        else
                        {
                            UIService.Instance.colorPicker.OnClosed(() =>
                            {
                                if (MapUtils.isMouseOverUISimple() || !UIService.Instance.colorPicker.isOpen)
                                {
                                    Server.ClientBorderModify(landTile, LandTile.BorderModifyMode.Restore);
                                }
                            });
                        }
                    }
                }
                else
                {
                    // After a loaded game, a tile whose borderGraphic differs from its entry in
                    // Client.provinceData counts as changed and gets Add; a matching tile gets
                    // Remove. With province entry 4 and borderGraphic 7, the result is Add. With
                    // no loaded game, matchesBorder stays true, so strokes remove.
                    bool matchesBorder = true;
                    if (GameLoader.hasLoadedGame)
                    {
                        if (landTile.borderGraphic != Client.provinceData[landTile.provinceId])
                        {
                            matchesBorder = false;
                        }
                    }

                    // On an owned tile, the border edit applies to the owning nation rather than
                    // to the single tile.
                    if (landTile.nation != null)
                    {
                        if (MapUtils.isMouseOverUISimple() || !UIService.Instance.colorPicker.isOpen)
                        {
                            Server.ClientBorderModify(landTile.nation, matchesBorder ? LandTile.BorderModifyMode.Remove : LandTile.BorderModifyMode.Add);
                        }
                        else
                        {
                            UIService.Instance.colorPicker.OnClosed(() =>
                            {
                                if (MapUtils.isMouseOverUISimple() || !UIService.Instance.colorPicker.isOpen)
                                {
                                    Server.ClientBorderModify(landTile.nation, matchesBorder ? LandTile.BorderModifyMode.Remove : LandTile.BorderModifyMode.Add);
                                }
                            });
                        }
                    }
                    else
                    {
                        // With dontPaintOverExisting, only tiles whose borderGraphic is -1 get
                        // Add, and every other unowned tile is left untouched.
                        if (dontPaintOverExisting && landTile.borderGraphic == -1)
                        {
                            if (MapUtils.isMouseOverUISimple() || !UIService.Instance.colorPicker.isOpen)
                            {
                                Server.ClientBorderModify(landTile, LandTile.BorderModifyMode.Add);
                            }
                            else
                            {
                                UIService.Instance.colorPicker.OnClosed(() =>
                                {
                                    if (MapUtils.isMouseOverUISimple() || !UIService.Instance.colorPicker.isOpen)
                                {
                                        Server.ClientBorderModify(landTile, LandTile.BorderModifyMode.Add);
                                    }
                                });
                            }
                        }
                        else if (!dontPaintOverExisting)
                        {
                            if (MapUtils.isMouseOverUISimple() || !UIService.Instance.colorPicker.isOpen)
                            {
                                Server.ClientBorderModify(landTile, matchesBorder ? LandTile.BorderModifyMode.Remove : LandTile.BorderModifyMode.Add);
                            }
                            else
                            {
                                UIService.Instance.colorPicker.OnClosed(() =>
                                {
                                    if (MapUtils.isMouseOverUISimple() || !UIService.Instance.colorPicker.isOpen)
                                {
                                        Server.ClientBorderModify(landTile, matchesBorder ? LandTile.BorderModifyMode.Remove : LandTile.BorderModifyMode.Add);
                                    }
                                });
                            }
                        }
                    }
                }
            }
        }
        else if (IsPaintingTerrain())
        {
            LandTile landTile = Map.grid.GetValue(x, y);
            // Terrain changes are made on the local tile only; no server call is made.
            landTile.ChangeType(selectedTerrain);
        }
    }

    /// <summary>
    /// Sets the type, then keeps it only if the camera passes the zoom limit for that type.
    /// Territory uses cameraZoomAreaPaintLimit and the others use cameraZoomEditorLimit. If the
    /// limit fails, the type falls back to None. The brushSize argument is cut to an int for the
    /// mesh, and localScale becomes brushSize + 1 on x and y. The argument is not stored in the
    /// brushSize field that Update reads.
    /// </summary>
    public void SetPaintType(PaintType paintType, float brushSize = 0)
    {
        this.paintType = paintType;

        switch (paintType)
        {
            default:
            case PaintType.None:
                break;
            case PaintType.Nation:
                if (CustomCamera.IsCameraZoomLimit(Camera.main.orthographicSize, CustomCamera.cameraZoomEditorLimit))
                {
                    UpdateBrushMesh((int)brushSize);
                    brush.localScale = new Vector3(brushSize + 1, brushSize + 1, 1f);
                }               
                else
                {
                    this.paintType = PaintType.None;
                }              
                break;
            case PaintType.City:
                if (CustomCamera.IsCameraZoomLimit(Camera.main.orthographicSize, CustomCamera.cameraZoomEditorLimit))
                {
                    UpdateBrushMesh((int)brushSize);
                    brush.localScale = new Vector3(brushSize + 1, brushSize + 1, 1f);
                }
                else
                {
                    this.paintType = PaintType.None;
                }
                break;
            case PaintType.Territory:
                if (CustomCamera.IsCameraZoomLimit(Camera.main.orthographicSize, CustomCamera.cameraZoomAreaPaintLimit))
                {
                    UpdateBrushMesh((int)brushSize);
                    brush.localScale = new Vector3(brushSize + 1, brushSize + 1, 1f);
                }
                else
                {
                    this.paintType = PaintType.None;
                }
                break;
            case PaintType.Terrain:
                if (CustomCamera.IsCameraZoomLimit(Camera.main.orthographicSize, CustomCamera.cameraZoomEditorLimit))
                {
                    UpdateBrushMesh((int)brushSize);
                    brush.localScale = new Vector3(brushSize + 1, brushSize + 1, 1f);
                }
                else
                {
                    this.paintType = PaintType.None;
                }
                break;
        }
    }

    /// <summary>
    /// Adds one unit quad for every cell from -size to size on both axes, centred on the brush
    /// origin, with two triangles each. Size 1 gives 9 quads, 36 vertices and 54 indices.
    /// </summary>
    public void UpdateBrushMesh(int size)
    {
        MeshFilter meshFilter = brush.GetComponent<MeshFilter>();
        Mesh mesh = meshFilter.mesh;
        List<Vector3> vertices = new List<Vector3>();
        List<int> triangles = new List<int>();
        for (int x = -size; x <= size; ++x)
        {
            for (int y = -size; y <= size; ++y)
            {
                int offset = vertices.Count;
                vertices.Add(new Vector3(-.5f + x, -.5f + y, 0));
                vertices.Add(new Vector3(-.5f + x, +.5f + y, 0));
                vertices.Add(new Vector3(+.5f + x, +.5f + y, 0));
                vertices.Add(new Vector3(+.5f + x, -.5f + y, 0));

                triangles.Add(offset + 0);
                triangles.Add(offset + 1);
                triangles.Add(offset + 2);
                triangles.Add(offset + 0);
                triangles.Add(offset + 2);
                triangles.Add(offset + 3);
            }
        }
        // Clear comes first, so assigning fewer vertices cannot leave old triangles pointing past
        // the new vertex count, which Unity rejects.
        mesh.Clear();
        mesh.vertices = vertices.ToArray();
        mesh.triangles = triangles.ToArray();
    }
}
