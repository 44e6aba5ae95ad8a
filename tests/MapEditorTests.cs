/*
 * Drives the map editor scene through World.Run and checks the terrain grid, the draw texture and
 * the editor's buttons after each action. NewMap opens the editor on a 40 x 30 map and, unless
 * told not to, picks the brush at size 5. Each later mouse press then paints a 4 x 4 block with
 * the chosen terrain. Grid and Count read the static grid of TerrainEditor.
 */
using System.IO;
using System.Linq;
using UGS;
using UnityEngine;
using Xunit;

public class MapEditorTests
{
    static SimpleGrid<LandTile.Type> Grid => TerrainEditor.grid;

    /// <summary>The editor on a 40 x 30 map, the brush at size 5 (4 x 4 cells).</summary>
    static void NewMap(bool brush = true)
    {
        World.Start("MapEditor");
        World.Run("slider widthSlider 40", "slider heightSlider 30", "click startMapButton");
        if (brush) World.Run("click brushTgl", "slider brushSlider 5");
    }

    static int Count(LandTile.Type type) => Grid.values.Count(t => t == type);

    [Fact]
    public void SlidersSizeThePreviewAndStartMakesThatMap()
    {
        World.Start("MapEditor");
        World.Run("click startMapButton");
        // Without moving the sliders, the editor starts at 100 x 100.
        Assert.Equal((100, 100), (Grid.width, Grid.height));
        NewMap(false);
        // The preview is 50 units per cell: 40 x 50 = 2000 and 30 x 50 = 1500.
        Assert.Equal(new Vector2(2000, 1500), MapEditorSetup.Instance.previewImage.GetImage().rectTransform.sizeDelta);
        Assert.Equal((40, 30), (TerrainEditor.Instance.drawTexture.width, TerrainEditor.Instance.drawTexture.height));
        Assert.Equal((40, 30), (Grid.width, Grid.height));
        Assert.True(MapEditorHandler.Instance.editorCanvas.enabled);
        Assert.False(MapEditorHandler.Instance.setupCanvas.enabled);
    }

    [Fact]
    public void BrushPaintsTheChosenTerrainAndTheTextureAndCountFollow()
    {
        NewMap();
        string shown = World.Run("mouse 10 10", "press 0 1", "show landCountText");
        Assert.Equal(16, Count(LandTile.Type.Land));
        // The land count text must show the 16 painted cells over 50.
        Assert.Contains("16/50", shown);
        Assert.Equal(Color.white, TerrainEditor.Instance.drawTexture.GetPixel(10, 10));
        // Land pixels are white, while the unpainted cell (0, 0) keeps a red of 0.
        Assert.Equal(0f, TerrainEditor.Instance.drawTexture.GetPixel(0, 0).r);

        // With water chosen the brush paints water, and the count falls.
        World.Run("click waterTgl", "press 0 1", "click hillsTgl", "mouse 30 20", "press 0 1");
        Assert.Equal(0, Count(LandTile.Type.Land));
        // No plain land is left, yet LandCount still counts the 16 hill cells, and the hills pixel
        // has a red of 0.7.
        Assert.Equal(16, TerrainEditor.Instance.LandCount);
        Assert.Equal(0.7f, TerrainEditor.Instance.drawTexture.GetPixel(30, 20).r, 2);
    }

    [Fact]
    public void BucketFillsOnlyTheConnectedAreaAndRevertUndoesTheLastFill()
    {
        NewMap();
        World.Run("mouse 10 10", "press 0 1", "mouse 30 20", "press 0 1");
        World.Run("click desertTgl", "click bucketTgl", "mouse 10 10", "press 0 1");
        // Two separate 16-cell blocks are painted, and the bucket from (10, 10) must turn only the
        // block it touches into desert.
        Assert.Equal((16, 16), (Count(LandTile.Type.Desert), Count(LandTile.Type.Land)));
        World.Run("click revertButton", "frames 1");
        Assert.Equal((0, 32), (Count(LandTile.Type.Desert), Count(LandTile.Type.Land)));
        // The undo is used up: a second Revert leaves later strokes alone.
        World.Run("click brushTgl", "press 0 1", "click revertButton", "frames 1");
        Assert.Equal(16, Count(LandTile.Type.Desert));
    }

    [Fact]
    public void MaskMarksTheNearestFreeCellAndGivesUpWhenNoneIsInReach()
    {
        NewMap();
        World.Run("click maskTgl", "mouse 10.5 10.5", "press 1 2");
        // A mask press at (10.5, 10.5) marks cell (10, 10) and the nearest free cell, (9, 9): two
        // cells in all.
        Assert.True(Grid.maskArray[10, 10] && Grid.maskArray[9, 9]);
        Assert.Equal(2, Grid.maskArray.Cast<bool>().Count(m => m));
        // A point far outside the map has no free cell in reach, so the mask count stays at 2.
        TerrainEditor.Instance.ToggleValue(new Vector3(-500, -500, 0));
        Assert.Equal(2, Grid.maskArray.Cast<bool>().Count(m => m));
    }

    [Fact]
    public void SaveNeedsEnoughLandAndANameThenWritesTheMapForTheMenu()
    {
        NewMap();
        // A map with 16 land cells is too small to save.
        Assert.Contains("SMALL_X", World.Run("show requirementCheckmark"));
        Assert.False(MapEditorHandler.Instance.saveBtn.interactable);
        // A single size-9 stroke gives 60 land cells, which is enough for the checkmark and for
        // Save.
        string shown = World.Run("slider brushSlider 9", "mouse 10 10", "press 0 1", "show MapEditorHandler");
        Assert.Contains("CHECKMARK", shown);
        Assert.True(MapEditorHandler.Instance.saveBtn.interactable);

        World.Run("click saveBtn", "click confirmationPanel/confirmButton");
        // Confirming with no name keeps the editor open.
        Assert.Equal("MapEditor", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // The map is saved under the cleaned name that was checked.
        World.Run("type confirmationPanel/inputField Is/les", "click confirmationPanel/confirmButton", "frames 1");
        // The slash is dropped from Is/les, so the map is read from the Isles folder.
        GameData map = UGS_CloudFile.LoadFile<GameData>(Path.Combine(UGS_CloudFile.mapDirectory, "Isles", UGS_CloudFile.mapFilename));
        Assert.Equal((40, 30, 60), (map.width, map.height, map.terrain.Count(t => t == LandTile.Type.Land)));
        // Every owner in the saved map must be -1.
        Assert.All(map.owner, o => Assert.Equal(-1, o));
        Assert.Equal("Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void QuitsAskFirst()
    {
        NewMap(false);
        World.Run("click quitGameBtn", "click confirmationPanel/cancelButton");
        // Cancelling must leave the quit unrequested.
        Assert.False(EngineHost.QuitRequested);
        World.Run("click quitGameBtn", "click confirmationPanel/confirmButton");
        Assert.True(EngineHost.QuitRequested);
        NewMap(false);
        // quitBtn goes back to the Menu scene once confirmed, without quitting.
        World.Run("click quitBtn", "click confirmationPanel/confirmButton", "frames 1");
        Assert.Equal("Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
