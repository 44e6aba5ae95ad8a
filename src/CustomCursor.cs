/*
 * Switches the hardware cursor each frame from the pause state and the border mode kept by
 * TerritoryBorderMgr. Update shows the plain arrow while the game is paused or while
 * lastBorderMode is below zero. Otherwise UpdateCursor turns mode 0, 1 and 2 into the spawn,
 * attack and ally textures, and any other value is treated like 0. SetCursor alone decides which
 * texture and hotspot go together.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomCursor : MonoBehaviour
{
    [SerializeField] public Texture2D defaultCursor;
    [SerializeField] public Texture2D spawnCursor;
    [SerializeField] public Texture2D attackCursor;
    [SerializeField] public Texture2D allyCursor;

    public GameObject customCursor;

    public enum CursorType
    {
        Cursor,
        Attack,
        Spawn,
        Ally,
    }

    public void Start()
    {
        SetCursor(CursorType.Cursor);
    }

    public void SetCursor(CursorType cursorType)
    {     
        switch (cursorType)
        {
            default:
            case CursorType.Cursor:
                // The plain arrow has its hotspot at (4, 0), near its top-left tip. The other
                // three textures all use (15, 15).
                Cursor.SetCursor(defaultCursor, new Vector2(4, 0), UnityEngine.CursorMode.Auto);
                break;
            case CursorType.Attack:
                Cursor.SetCursor(attackCursor, new Vector2(15, 15), UnityEngine.CursorMode.Auto);
                break;
            case CursorType.Spawn:
                Cursor.SetCursor(spawnCursor, new Vector2(15, 15), UnityEngine.CursorMode.Auto);
                break;
            case CursorType.Ally:
                Cursor.SetCursor(allyCursor, new Vector2(15, 15), UnityEngine.CursorMode.Auto);
                break;
        }
    }

    public void UpdateCursor()
    {
        switch (TerritoryBorderMgr.Instance.lastBorderMode)
        {
            default:
            // Mode 0 and every value not listed fall through to the spawn cursor, so any new mode
            // shows it until it gets a case here.
            case 0:
                SetCursor(CursorType.Spawn);
                break; 
            case 1:
                SetCursor(CursorType.Attack);
                break;
            case 2:
                SetCursor(CursorType.Ally);
                break;
        }
    }

    public void Update()
    {
        // Runs every frame, so SetCursor is called again each frame even when the mode has not
        // changed.
        if (!PauseMenu.gameIsPaused && TerritoryBorderMgr.Instance.lastBorderMode > -1)
        { 
            UpdateCursor();
        }
        else
        {
            SetCursor(CursorType.Cursor);
        }
    }
}
