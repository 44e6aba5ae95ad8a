/*
 * Moves and zooms an orthographic camera each frame toward values pulled from two delegates.
 * Callers supply either functions or fixed values, which the setters wrap in lambdas. Nothing
 * moves until Setup has stored both delegates and set the flag that Update checks.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour {

    public System.Func<Vector3> GetFollowPosition;
    public System.Func<float> GetZoom;
    public Camera mainCamera;

    public bool setupDone = false;
    // Start is called before the first frame update
    public void Start() {
        mainCamera = GetComponent<Camera>();
    }

    // Update is called once per frame
    public void Update() {
        
        // Follow and zoom are skipped while setupDone is false, even if the setters alone have
        // filled both delegates.
        if (setupDone) {

            HandleFollow();
            HandleZoom();
        }
    }

    public void Setup(System.Func<Vector3> GetFollowPosition_Func, System.Func<float> GetZoom_Func) {
        SetFollowPosition_Func(GetFollowPosition_Func);
        SetZoom_Func(GetZoom_Func);

        setupDone = true;
    }

    public void SetFollowPosition_Func(System.Func<Vector3> FollowPosition_Func) {
        this.GetFollowPosition = FollowPosition_Func;
    }

    public void SetFollowPosition(Vector3 followPosition) {
        SetFollowPosition_Func(() => { return followPosition; }); 
    }

    public void SetZoom_Func(System.Func<float> Zoom_Func) {
        this.GetZoom = Zoom_Func;
    }

    public void SetZoom(float zoom) {
        SetZoom_Func(() => { return zoom; });
    }

    public void HandleFollow() {
        
        // Smooth movement
        Vector3 followPosition =  GetFollowPosition();
        // Each frame the camera covers a share 10 * deltaTime of the remaining gap, about a sixth
        // at 60 FPS, and z is kept at -10; Lerp clamps that share to 1 on long frames.
        transform.position = Vector3.Lerp(transform.position, new Vector3(followPosition.x, followPosition.y, -10), 10f * Time.deltaTime);
    }

    public void HandleZoom() {
        float zoom = GetZoom();
        zoom = Mathf.Clamp(zoom, 1f, 500f);
        mainCamera.orthographicSize = zoom;

        // The popup volume uses the same clamped zoom and the same limits.
        GameSounds.Instance.UpdatePopupVolume(zoom, new Vector2(1f, 500f));
    }

}
