/*
 * The player's view of the world: which nation the camera follows, the zoom, the elevation and
 * crossings overlays, and what a click in the world selects. It drives the CameraMovement.
 */
using UnityEngine;

public class iPlayingViewController : MySingleton<iPlayingViewController>
{
    [SerializeField] public CameraMovement cameraMovement;

    public ViewMode viewMode = ViewMode.Player;
    public bool isFollowAllowed = true;
    public bool isTerrainShown;
    public bool isCrossingsShown;

    public Nation followedNation;
    /// <summary>
    /// Where the camera rests while it follows no nation.
    /// </summary>
    public Vector3 freePosition;
    public float zoom;

    /// <summary>
    /// The player looks around freely while no nation is followed.
    /// </summary>
    public bool PlayerIsFreeRandomView => followedNation == null;

    public void Start()
    {
        freePosition = cameraMovement.transform.position;
        zoom = Camera.main.orthographicSize;
        cameraMovement.Setup(GetFollowPosition, () => zoom);
    }

    public void Update()
    {
        // Scrolling up zooms in.
        zoom = Mathf.Clamp(zoom - Input.mouseScrollDelta.y * DialSetting.scrollSensitivity, 1f, 500f);
    }

    public Vector3 GetFollowPosition()
    {
        if (followedNation == null)
            return freePosition;

        if (followedNation.capital != null)
            return Map.grid.GetWorldPosition(followedNation.capital, true);

        return Map.grid.GetWorldPosition(followedNation.pos.x, followedNation.pos.y, true);
    }

    /// <summary>
    /// Null stops following and leaves the camera where it is.
    /// </summary>
    public static void Follow(Nation nation)
    {
        if (nation == null && Instance.followedNation != null)
            Instance.freePosition = Instance.cameraMovement.transform.position;

        Instance.followedNation = nation;
    }

    public void UnFollow()
    {
        Follow(null);
    }

    /// <summary>
    /// Stops following, or, when allowed, starts following the selected nation.
    /// </summary>
    public void FollowTogglePressed()
    {
        if (followedNation != null)
            UnFollow();
        else if (isFollowAllowed)
            Follow(Session.Instance.selectedNation);
    }

    public void SetElevationView(bool on)
    {
        isTerrainShown = on;
        UserInterface.Instance.displaySettingsPanel.elevationViewToggle.isOn = on;
    }

    public void SetCityCrossingsView(bool on)
    {
        isCrossingsShown = on;
        UserInterface.Instance.displaySettingsPanel.crossingsViewToggle.isOn = on;
    }

    /// <summary>
    /// A click while the map painter is active is its click on that tile; then the nation at the
    /// point (if any) becomes the selected nation.
    /// </summary>
    public PlayerView OnWorldPositionClicked(Vector3 position)
    {
        LandTile tile = Map.grid.GetValue(position);

        if (tile != null && AreaPainter.Instance != null && AreaPainter.Instance.IsPainting())
            AreaPainter.Instance.PerformClick(tile);

        PlayerView playerView = new PlayerView()
        {
            position = position,
            tile = tile,
            nation = tile?.owner
        };

        if (playerView.nation != null)
            Session.Instance.selectedNation = playerView.nation;

        return playerView;
    }

    /// <summary>
    /// Clears the world selection.
    /// </summary>
    public void OnWorldPositionEscape(Vector3 position)
    {
        Session.Instance.selectedNation = null;
    }
}
