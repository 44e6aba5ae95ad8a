using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MapEditorSetup : MySingleton<MapEditorSetup>
{
    [SerializeField] public int width;
    [SerializeField] public int height;
    [SerializeField] public Slider widthSlider;
    [SerializeField] public Slider heightSlider;
    [SerializeField] public ImageScalerEditor previewImage;
    [SerializeField] public Button startMapButton;

    // Start is called before the first frame update
    public void Start()
    {
        // The map is built from the width and height fields: they start at the sliders' values and
        // follow the slider callbacks below.
        startMapButton.onClick.AddListener(() => CreateEmptyMap());
        widthSlider.value = GameData.DEFAULT_MAP_WIDTH;
        heightSlider.value = GameData.DEFAULT_MAP_HEIGHT;
        width = (int)widthSlider.value;
        height = (int)heightSlider.value;

        // Preview pixels per map cell; the update methods hard-code the same 50, so change both
        // together.
        int scalar = 50;

        widthSlider.onValueChanged.AddListener((value) => UpdateWidth(value));
        heightSlider.onValueChanged.AddListener((value) => UpdateHeight(value));
        // Sizes the preview from the slider values directly, because the listeners are only added
        // after the values were set.
        previewImage.SetHeight((int)heightSlider.value * scalar);
        previewImage.SetWidth((int)widthSlider.value * scalar);
        previewImage.GetImage().enabled = true;
    }

    public void CreateEmptyMap()
    {

        TerrainEditor.Instance.CreateEmptyMap(width, height);
        MapEditorHandler.Instance.TurnOnEditor();
    }

    // more space for army
    public void UpdateWidth(float value)
    {
        width = (int)value;
        previewImage.SetWidth(width * 50);
        // Rebuilds the mesh and texture on every slider step, so the preview always matches the
        // chosen size.
        TerrainEditor.Instance.InitializeMapMeshAndTexture(width, height);  
    }

    // more space for nation
    public void UpdateHeight(float value)
    {
        height = (int)value;
        previewImage.SetHeight(height * 50);
        TerrainEditor.Instance.InitializeMapMeshAndTexture(width, height);
    }
}
