/*
 * Edits terrain as a static grid of LandTile.Type drawn into a point-filtered texture, one grey
 * pixel per cell set by the type's cost value. Toggles pick terrain and tool; while the component
 * is enabled, Update applies brush, bucket or mask at the mouse and only sets updateNeeded, and
 * LateUpdate redraws once, refreshes LandCount and places the brush outline.
 * InitializeMapMeshAndTexture must run before drawing, as it creates drawTexture and colorMap. The
 * bucket keeps its last fill so RevertBucket can undo it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class TerrainEditor : MySingleton<TerrainEditor>
{
    [SerializeField] public GameObject map;
    [SerializeField] public GameObject mapBorber;
    [HideInInspector] public Texture2D drawTexture;
    public static bool updateNeeded = false;
    public static SimpleGrid<LandTile.Type> grid;
    public static Vector3 mapCenter;

    [Header("Paint")]
    public RectTransform toolsWindow;
    public Toggle landTgl;
    public Toggle desertTgl;
    public Toggle hillsTgl;
    public Toggle mountainsTgl;
    public Toggle crossingTgl;
    public Toggle waterTgl;
    public Toggle brushTgl;
    public Toggle maskTgl;
    public Toggle bucketTgl;
    public Button revertButton;
    public Toggle moveCameraTgl;
    public Slider brushSlider;
    public Transform brush;
    public LandTile.Type chosenTerrain;
    public int brushSize;
    public LandTile.Type bucketedTerrain;
    public List<Vector2Int> recentlyBucketedPixels;
    public Color[] colorMap;

    public int LandCount = 0;
    // Start is called before the first frame update
    public void Start()
    {
        landTgl.onValueChanged.AddListener((isOn) => UseColor(isOn, LandTile.Type.PLAIN));
        desertTgl.onValueChanged.AddListener((isOn) => UseColor(isOn, LandTile.Type.DESERT));
        hillsTgl.onValueChanged.AddListener((isOn) => UseColor(isOn, LandTile.Type.HILL));
        mountainsTgl.onValueChanged.AddListener((isOn) => UseColor(isOn, LandTile.Type.MOUNTAIN));
        crossingTgl.onValueChanged.AddListener((isOn) => UseColor(isOn, LandTile.Type.CROSSING));
        waterTgl.onValueChanged.AddListener((isOn) => UseColor(isOn, LandTile.Type.WATER));
        brushTgl.onValueChanged.AddListener((isOn) => UseBrush(isOn));
        bucketTgl.onValueChanged.AddListener((isOn) => UseBucket(isOn));

        revertButton.onClick.AddListener(() => RevertBucket());

        // The land toggle starts non-interactable and no terrain is chosen, so a brush stroke
        // falls back to PLAIN.
        landTgl.interactable = false;
        chosenTerrain = LandTile.Type.NULL; 
    }

    public void UseColor(bool isOn, LandTile.Type type)
    {
        if (!isOn)
            return;

        chosenTerrain = type;
    }

    public void EditExistingMap()
    {
        if(!IsActive())
            return; 

        // A map chosen with Edit in the menu opens in the editor with its size and terrain.
        GameData data = Settings.dataToLoadInGame != null ? Settings.dataToLoadInGame.gameData : null;
        if (data != null)
        {
            // Terrain is read row by row: on a 100-wide map, cell (3, 2) is entry 3 + 2 × 100 =
            // 203.
            grid = new SimpleGrid<LandTile.Type>(data.width, data.height, (g, x, y) => data.terrain[x + y * data.width]);
            mapBorber.SetActive(true);
            InitializeMapMeshAndTexture(data.width, data.height);
            updateNeeded = true;
            MapEditorHandler.Instance.TurnOnEditor();
            return;
        }

        grid = new SimpleGrid<LandTile.Type>(GameData.DEFAULT_MAP_WIDTH, GameData.DEFAULT_MAP_HEIGHT, null);
        mapBorber.SetActive(true);
        InitializeMapMeshAndTexture(GameData.DEFAULT_MAP_WIDTH, GameData.DEFAULT_MAP_HEIGHT);
    }

    public void CreateEmptyMap(int width, int height)
    {
        // Only the grid is replaced; mesh and texture come from InitializeMapMeshAndTexture, which
        // the size sliders call.
        grid = new SimpleGrid<LandTile.Type>(width, height, null);
        mapBorber.SetActive(true);
    }

    public void InitializeMapMeshAndTexture(int _width, int _height)
    {
        // The centre always uses the default size, whatever size is passed.
        mapCenter = new Vector3(GameData.DEFAULT_MAP_WIDTH/2f, GameData.DEFAULT_MAP_HEIGHT/ 2f, 0);

        // Odd sizes become even only while no mesh is set, e.g. 75 × 51 gives 76 × 52; later calls
        // keep odd sizes.
        if(map.GetComponent<MeshFilter>().mesh == null)
        {
            if (_width % 2 == 1)
                _width += 1;
            if (_height % 2 == 1)
                _height += 1;
        }

        map.GetComponent<MeshFilter>().mesh = MapMesh.CreateMesh(_width, _height);
        drawTexture = new Texture2D(_width, _height);
        drawTexture.wrapMode = TextureWrapMode.Clamp;
        drawTexture.filterMode = FilterMode.Point;
        map.GetComponent<MeshRenderer>().material.SetTexture("_DataTex", drawTexture);
        map.GetComponent<MeshRenderer>().material.SetTexture("_BrushTex", brush.GetComponent<SpriteRenderer>().sprite.texture);
        // colorMap is the CPU copy that UpdateMapTexture writes and GetLandCount reads, and it
        // needs an entry for each grid cell.
        colorMap = drawTexture.GetPixels();
    }

    // Update is called once per frame
    public void LateUpdate()
    { 
        if (IsActive() == false)
            return;

        if (updateNeeded)
        {
            updateNeeded = false;
            UpdateMapTexture();
        }

        var mousePos = InputManager.MouseInWorldCoords();
        // Outside the grid rectangle, measured from the map object's position, the brush is hidden
        // and the frame ends.
        if (mousePos.x < map.transform.position.x ||
            mousePos.x > map.transform.position.x + grid.width ||
            mousePos.y < map.transform.position.y ||
            mousePos.y > map.transform.position.y + grid.height)
        {
            brush.gameObject.SetActive(false);
            return;
        }

        if (brushTgl.isOn)
        {
            Vector3 brushPos = InputManager.MouseInWorldCoords();
            brushPos.x = Mathf.RoundToInt(brushPos.x);
            brushPos.y = Mathf.RoundToInt(brushPos.y);
            brushPos.z = 0;
            brush.position = brushPos;
            brush.gameObject.SetActive(true);
        }

        else
        {
            brush.gameObject.SetActive(false);
        }
    }

    public void UpdateMapTexture()
    {
        // Nothing is drawn until a readable texture exists.
        if (drawTexture == null)
            return;

        if (!drawTexture.isReadable)
            return;

        for (int i = 0; i < grid.values.Length; i++)
        {
            Color aux = colorMap[i];

            // Entries already at the right grey are skipped, but the whole array is still uploaded
            // below.
            if (aux == Color.white * LandTile.CostValue(grid.values[i]))
                continue;

            aux = Color.white * LandTile.CostValue(grid.values[i]);

            colorMap[i] = aux;
        }

        drawTexture.SetPixels(colorMap);
        drawTexture.Apply();
        map.GetComponent<MeshRenderer>().material.SetTexture("_DataTex", drawTexture);
        LandCount = GetLandCount();

    }

    public void Update()
    {
        if (IsActive() == false)
            return;

        // Only the first matching tool runs: left button with brush or bucket, or right button
        // with mask.
        if (Input.GetMouseButton(0) && brushTgl.isOn)
        {
            // A brush stroke with no terrain chosen paints PLAIN instead.
            if (chosenTerrain == LandTile.Type.NULL)
                chosenTerrain = LandTile.Type.PLAIN;

            Paintbrush(InputManager.MouseInWorldCoords());
        }
        else if (Input.GetMouseButton(0) && bucketTgl.isOn)
        {
            Paintbucket(InputManager.MouseInWorldCoords());
        }
        else if (Input.GetMouseButton(1) && maskTgl.isOn)
            ToggleValue(InputManager.MouseInWorldCoords());
    }

    public bool IsActive()
    {
        return gameObject.activeInHierarchy;
    }

    public void ToggleValue(Vector3 worldPosition)
    {
        int rad = 0;
        bool success = false;
        // Tries cells at growing radius until one accepts the value, at most as many as the grid
        // has cells (none is left when every cell in reach is marked).
        while (!success && rad < grid.values.Length)
        {
            success = grid.SetValue(worldPosition + RadiusHelper.GetCurrentXY(rad, true), true);
            rad++;
        }
        updateNeeded = true;
    }

    /// <summary>
    /// Paints the chosen terrain on every cell whose centre lies within half the brush size of the
    /// snapped brush position (the brush sprite's radius), and at least on the cell under it.
    /// </summary>
    public void Paintbrush(Vector3 worldPosition)
    {
        Vector2 centre = new Vector2(Mathf.RoundToInt(worldPosition.x), Mathf.RoundToInt(worldPosition.y));
        float radius = brushSize * 0.5f;
        int reach = Mathf.CeilToInt(radius);
        // The cell under the cursor is painted first, so even a brush of size 0 or 1 paints
        // something.
        Vector2Int under = grid.GetXY(worldPosition.x, worldPosition.y);
        grid.SetValue(under.x, under.y, chosenTerrain);

        // Loops start one further below because a cell's centre lies half a unit past its index.
        // For brushSize 4, radius 2 around (10, 10) admits cells 8 to 11 each way minus the four
        // corners, 12 cells; brushSize 3 admits only the 2 × 2 block 9 to 10.
        for (int x = (int)centre.x - reach - 1; x <= (int)centre.x + reach; x++)
        {
            for (int y = (int)centre.y - reach - 1; y <= (int)centre.y + reach; y++)
            {
                float dx = x + 0.5f - centre.x;
                float dy = y + 0.5f - centre.y;
                if (dx * dx + dy * dy <= radius * radius)
                {
                    grid.SetValue(x, y, chosenTerrain);
                }
            }
        }
        updateNeeded = true;
    }

    public void Paintbucket(Vector3 worldPosition)
    {
        LandTile.Type clickedTerrain = grid.GetValue(grid.GetXY(worldPosition.x, worldPosition.y));
        // Holding the button after a fill hits this return, so the saved fill is not overwritten.
        if (clickedTerrain == chosenTerrain)
            return;

        List<Vector2Int> cells = grid.FindConnectedMatches(grid.GetXY(worldPosition.x, worldPosition.y), clickedTerrain);

        bucketedTerrain = clickedTerrain;
        // Only the latest fill and the type it replaced are kept for RevertBucket.
        recentlyBucketedPixels = cells;
        
        foreach (Vector2Int p in cells)
        {
            grid.SetValue(p.x, p.y, chosenTerrain);
        }
        updateNeeded = true;
    }

    public void RevertBucket()
    {
        if (recentlyBucketedPixels == null)
            return;

        foreach (Vector2Int p in recentlyBucketedPixels)
        {
            grid.SetValue(p.x, p.y, bucketedTerrain);
        }
        updateNeeded = true;

        // Clearing makes a second revert do nothing.
        recentlyBucketedPixels.Clear();
    }

    public void SetBrushSize(float size)
    {
        // Painting uses the truncated size; the outline uses the exact value at half scale, the
        // brush radius.
        brushSize = (int)size;
        UpdateBrushMesh(size);
    }

    public void UpdateBrushMesh(float size)
    {
        brush.localScale = new Vector3(size*0.5f, size*0.5f, 1);
    }

    public void UseBrush(bool use)
    {
        // Picking a tool turns camera movement off and enables this component, whose Update and
        // LateUpdate run only while enabled; deselecting does the reverse.
        moveCameraTgl.isOn = !use;
        brushSlider.gameObject.SetActive(use);
        enabled = use;
    }

    public void UseBucket(bool use)
    {
        moveCameraTgl.isOn = !use;
        enabled = use;
    }

    public int GetLandCount()
    {
        int count = 0;
        if (colorMap == null)
            return count;

        // Counts entries whose colour differs from white scaled by OCEAN's numeric value; 0 before
        // colorMap exists.
        for (int i = 0; i < colorMap.Length; i++)
        {
            if (colorMap[i] == (Color.white * (int)LandTile.Type.OCEAN))
                continue;
            count += 1; 
        }
        return count;
    }

    // For when enabling the button on the inspector.
    public void SetLand(bool isOn)
    {
        if (!isOn)
            return;

        chosenTerrain = LandTile.Type.PLAIN;
    }

    public void SetDesert(bool isOn)
    {
        if (!isOn)
            return;

        chosenTerrain = LandTile.Type.DESERT;
    }


    public void SetHills(bool isOn)
    {
        if (!isOn)
            return;

        chosenTerrain = LandTile.Type.HILL;
    }

    public void SetMountains(bool isOn)
    {
        if (!isOn)
            return;

        chosenTerrain = LandTile.Type.MOUNTAIN;
    }

    public void SetCrossing(bool isOn)
    {
        if (!isOn)
            return;

        chosenTerrain = LandTile.Type.CROSSING;
    }

    public void SetOcean(bool isOn)
    {
        if (!isOn)
            return;

        // The ocean setter picks WATER.
        chosenTerrain = LandTile.Type.WATER;
    }
}
