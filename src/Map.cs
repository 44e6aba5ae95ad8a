/*
 * Builds and draws the game map: a static grid of LandTile, filled from the current game
 * parameters or all water, shown through a mesh whose _DataTex holds one pixel per tile. Callers
 * queue tiles with AddToUpdateTiles or flag the whole map, and LateUpdate recolours the queued
 * pixels, using nation colours when the diplomatic view is on and scaling by a fog-of-war factor.
 * The grid and mapCenter are static, so every caller sees the same map. SaveScreenshot renders the
 * map from straight on into a PNG.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;

public partial class Map : MySingleton<Map>, IDataPersistence
{
    [SerializeField] public Texture2D defaultTexture;
    [SerializeField] public GameObject mapBorber;
    [SerializeField] public GameObject water;
    public Mesh mesh;
    public Texture2D mainTexture;
    public Color[] mainColorMap;
    public bool updateWholeMap = false;
    public bool drawDiplomaticMap = false;
    public List<LandTile> tilesToUpdate;
    public static SimpleGrid<LandTile> grid;
    public static Vector3 mapCenter;
    public int landArea;

    public override void Awake()
    {
        base.Awake();
        drawDiplomaticMap = false;
        tilesToUpdate = new List<LandTile>();
    }

    public void SaveData(GameData data, bool scenario)
    {
        // Scenario saves leave data.map as it is.
        if(scenario)
            return;

        data.map = grid;
    }

    public void CreateMapFromGameData()
    {
        grid = new SimpleGrid<LandTile>(Game.currentGameParameters.landData.width, Game.currentGameParameters.landData.height, null);

        for (int i = 0; i < grid.values.Length; i++)
        {
            int value = (int)Game.currentGameParameters.landData.values[i];
            // Tile types are read in grid order, the same index giving the tile's x and y.
            LandTile tile = new LandTile(LandTile.TypeFromValue(value), grid, grid.GetX(i), grid.GetY(i));

            grid.values[i] = tile;
            tile.dependentTexture.Insert(0, mapBorber.GetComponent<MeshRenderer>().material.GetTexture("_DataTex") as Texture2D);
        }
        mainTexture = CreateTexture();
        defaultTexture = CreateTexture();
        SetupWaterAndBorder();
        SetupMeshAndTexture();
    }

    public void CreateEmptyMap()
    {
        grid = new SimpleGrid<LandTile>(GameData.DEFAULT_MAP_WIDTH, GameData.DEFAULT_MAP_HEIGHT, null);

        for (int i = 0; i < grid.values.Length; i++)
        {
            int value = (int)LandTile.Type.WATER;
            LandTile tile = new LandTile(LandTile.TypeFromValue(value), grid, grid.GetX(i), grid.GetY(i));

            grid.values[i] = tile;
            tile.dependentTexture.Insert(0, mapBorber.GetComponent<MeshRenderer>().material.GetTexture("_DataTex") as Texture2D);
        }
        mainTexture = CreateTexture();
        SetupWaterAndBorder();
        SetupMeshAndTexture();
        // Only the empty map ranks players on every tile here.
        SetupRanks();
    }

    public void SetupMeshAndTexture()
    {
        mainTexture = CreateTexture();
        defaultTexture = CreateTexture();
        mainColorMap = mainTexture.GetPixels();
        CreateMesh();
        GetComponent<MeshFilter>().mesh = mesh;
        GetComponent<MeshRenderer>().material.SetTexture("_DataTex", mainTexture);
    }

    public void SetupWaterAndBorder()
    {
        mapCenter = new Vector3(grid.width/2f,grid.height/2f, 0);
        // Water reaches past the grid: on a 100-wide map it is 100 × 1.333 × 1.2 + 10 ≈ 170 units
        // wide and the border 120, both centred on mapCenter.
        water.transform.localScale = new Vector3((grid.width*1.333f)*1.2f +10, (grid.height * 1.333f) * 1.2f +10, 0);
        water.transform.position = mapCenter;
        water.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", Resources.Load("Textures/Map/mapTexture") as Texture2D);
        mapBorber.transform.localScale = new Vector3(grid.width * 1.2f, grid.height * 1.2f, 1);
        mapBorber.transform.position = mapCenter;

        // Expects a root object FOV with a child ShadeOfWar; it is placed over the centre at z
        // -0.5 and scaled by ten times the grid width.
        GameObject.Find("/FOV/ShadeOfWar").transform.position = new Vector3(mapCenter.x, mapCenter.y, -0.5f);

        var scaler = GameObject.Find("/FOV/ShadeOfWar").GetComponent<ShadeOfWarScaler>();
        scaler.ScaleUp(grid.width * 10);
    }

    public void SetupRanks()
    {
        for (int i = 0; i < grid.width; ++i)
        for (int j = 0; j < grid.height; ++j)
            Map.grid.GetValue(i, j).GetTopPlayersRanked();
    }

    public void UpdateWholeMap()
    {
        updateWholeMap = true;
    }

    public void AddToUpdateTiles(LandTile tile)
    {
        // Duplicates are dropped, so each tile is recoloured once per pass; Contains is a linear
        // scan.
        if (tilesToUpdate.Contains(tile))
            return;

        tilesToUpdate.Add(tile);
    }

    public void AddToUpdateTiles(List<LandTile> tiles)
    {
        foreach (var tile in tiles)
        {
            AddToUpdateTiles(tile);
        }
    }

    public void LateUpdateMap()
    {
        // Both branches redraw; the whole-map flag only changes which texture UpdateMapTexture
        // draws into.
        if (updateWholeMap)
        {
            UpdateMapTexture(); 
            return;
        }


        if (tilesToUpdate.Count > 0)
        {
            UpdateMapTexture();
        }  
    }

    /// <summary>
    /// One pixel per tile in its terrain colour, point-filtered.
    /// </summary>
    public Texture2D CreateTexture()
    {
        Texture2D texture = new Texture2D(grid.width, grid.height);
        texture.filterMode = FilterMode.Point;
        texture.wrapMode = TextureWrapMode.Clamp;
        for (int i = 0; i < grid.values.Length; i++)
        {
            LandTile tile = grid.values[i];
            // Each pixel is the tile colour scaled by its terrainValue, the same formula the plain
            // view uses when recolouring.
            texture.SetPixel(tile.x, tile.y, tile.myColor * tile.terrainValue);
        }
        texture.Apply();
        return texture;
    }

    public void LateUpdate()
    {
        LateUpdateMap();
    }

    public void CreateMesh()
    {
        mesh = MapMesh.CreateMesh(grid.width, grid.height);
    }

    public void UpdateMapTexture()
    {
        var nation = InputManager.Instance.PlayerInControl();


        Texture2D texture;
        // With updateWholeMap the fresh defaultTexture is drawn into and then bound as _DataTex;
        // otherwise the bound texture is edited in place. Either way only queued tiles are
        // recoloured.
        texture = updateWholeMap? defaultTexture : (Texture2D)GetComponent<MeshRenderer>().material.GetTexture("_DataTex");

        foreach (LandTile tile in tilesToUpdate)
        {
            // Pixel coordinates come from the tile's world position cast to int, not from its x
            // and y fields.
            var tileColorValue = texture.GetPixel((int)tile.transform.position.x, (int)tile.transform.position.y);

            UnityEngine.Color color = DrawDiploMap() ? GetColor(tile, nation) : tile.myColor * tile.terrainValue;
            var stateAdjustment = FogOfWar.instance.GetAdjustment(tile.transform.position);

            // An adjustment of 0 leaves the colour unchanged; any other value scales it.
            if (stateAdjustment != 0)
                color *= stateAdjustment;

            if(tileColorValue == color)
                continue;

            texture.SetPixel((int)tile.transform.position.x, (int)tile.transform.position.y, color);
        }

        // Clearing the flag and queue means later frames do nothing until new tiles are queued.
        updateWholeMap = false;
        tilesToUpdate.Clear();
        texture.Apply();
        GetComponent<MeshRenderer>().material.SetTexture("_DataTex", texture);
    }

    public Color GetColor(LandTile t, Nation selectedNation)
    {
        // A null nation gives terrain colour. An undercover army shows terrain to enemies and its
        // own colour to others. Then unowned tiles, tiles without a nation, enemy tiles and tiles
        // holding any army show terrain, and only the rest show the nation colour, all scaled by
        // terrainValue.
        if(selectedNation == null)
            return t.myColor * t.terrainValue;

        if (t.myArmy != null)
        {
            if(t.myArmy.IsUndercover())
            {
                if (selectedNation.IsEnemyOf(t.myArmy.nation))
                    return t.myColor * t.terrainValue;
                else
                    return t.myArmy.GetColor() * t.terrainValue;
            }
        }

        if (!t.owned)
            return t.myColor * t.terrainValue;

        if(t.myNation == null)
            return t.myColor * t.terrainValue;

        if(selectedNation.IsEnemyOf(t.myNation) || t.myArmy != null)
            return t.myColor * t.terrainValue;
        else
            return t.myNation.GetNationColor() * t.terrainValue;
    }   

    public static bool DrawDiploMap() 
    {
        return Instance.drawDiplomaticMap;
    }

    public static List<LandTile> GetOwnableLandTiles()
    {
        List<LandTile> tiles = new List<LandTile>();
        foreach (LandTile t in grid.values)
        {
            if (!t.IsOwnable())
                continue;

            tiles.Add(t);
        }
        return tiles;
    }

    public static Texture2D GetMapTerrainTexture()
    {
        return Instance.mainTexture;
    }

    public void SaveScreenshot()
    {
        Camera.main.cullingMask = GetComponent<RenderAreaLookout>().oldMask;
        var camera = CustomCameraController.Instance.camera;
        camera.cullingMask = GetComponent<RenderAreaLookout>().oldMask;
        var old_local_scale = transform.localScale;
        
        int antiAliasing = QualitySettings.antiAliasing;
        
        // Anti-aliasing that is off is raised to 4 for the shot and set back once rendering is
        // done.
        if (antiAliasing == 0)
            QualitySettings.antiAliasing = 4;

        transform.localScale = Vector3.one;

        var old_rotation = camera.transform.rotation;
        var old_position = camera.transform.position;
        // Renders at the camera's own size.
        var texture = new RenderTexture(camera.pixelWidth, camera.pixelHeight, 1, RenderTextureFormat.ARGBFloat);

        // The camera sits 100 units in front of the centre and looks at it; rotation, position and
        // map scale are restored after rendering.
        camera.transform.position = new Vector3(mapCenter.x, mapCenter.y, -100);
        camera.transform.LookAt(mapCenter);

        camera.targetTexture = texture;
        camera.Render();
        camera.targetTexture = null;

        QualitySettings.antiAliasing = antiAliasing;

        transform.localScale = old_local_scale;

        camera.transform.rotation = old_rotation;
        camera.transform.position = old_position;
        var shot = Texture2DCustom.ToTexture2D(texture);
        var bytes = shot.EncodeToPNG();
        Destroy(shot);
        Destroy(texture);

        // hh is the 12-hour clock; the file is the map name, an underscore and this timestamp.
        var time = System.DateTime.Now.ToString("ddMMyyyy_hhmmss");

        new DirectoryInfo(Application.persistentDataPath + "/MapScreenShots").Create();
        var writer = File.OpenWrite(Application.persistentDataPath + "/MapScreenShots/" + Game.currentGameParameters.name + "_" + time + ".png");
        writer.Write(bytes);
        writer.Close();

        camera.cullingMask = GetComponent<RenderAreaLookout>().mask;
    }   
}
