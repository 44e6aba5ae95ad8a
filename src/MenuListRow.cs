/*
 * One row of a menu list. Init fills the row from a DataCollection, picks an icon and a source
 * type from the preview image path, and hides the date when it matches the previous row's. Rows
 * form a doubly linked list through previous and next. SelectNeighbour_And_UpdateTheirNeighbours
 * and OnDestroy keep that list joined when a row goes.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Steamworks;

public class MenuListRow : MonoBehaviour
{
    public Toggle selfToggle;
    [SerializeField] public Image icon;
    [SerializeField] public TextMeshProUGUI title;
    [SerializeField] public TextMeshProUGUI timeText;

    [Space]
    public DataCollection data;

    [Space]
    public MenuListRow previous;
    public MenuListRow next;

    [SerializeField, Space] public Sprite defaultIcon;
    [SerializeField] public Sprite customIcon;
    [SerializeField] public Sprite workshopIcon;

    public TextMeshProUGUI label => title;
    public Toggle toggle { get => selfToggle; set => selfToggle = value; }

    public void SetLabel(string text)
    {
        title.text = text;
    }

    public void SetData(DataCollection data)
    {
        Init(data);
    }

    public void UpdateLabelFromDataCollection()
    {
        SetLabel(data.name);
    }

    public void SelectNeighbour_And_UpdateTheirNeighbours()
    {
        bool hasPrevious = previous != null;

        // Prefers the previous row; the next row is selected only when there is no previous one,
        // as when the first row is removed.
        var neighbour = hasPrevious ? previous : next;

        if (neighbour != null)
            neighbour.selfToggle.isOn = true;

        // Joins previous and next to each other so the chain skips this row; this row's own links
        // are left unchanged.
        if (previous != null)
            previous.next = next;
        if (next != null)
            next.previous = previous;
    }

    public void OnDestroy()
    {
        // Setting isOn to false fires the toggle's onValueChanged listeners when it was on.
        if (selfToggle.isOn)
            selfToggle.isOn = false;

        // Uses Unity's bool conversion, so a neighbour that is already destroyed counts as
        // missing.
        if (previous)
            previous.next = next;

        if (next)
            next.previous = previous;
    }

    public void Init(DataCollection data)
    {
        // Replaces the serialized toggle with the first active Toggle on this object or its
        // children.
        selfToggle = GetComponentInChildren<Toggle>();
        this.data = data;
        title.text = data.name;

        // data.date must be a string DateTimeOffset.Parse accepts, or Init throws. It is shown as
        // a short date in local time ("d").
        DateTimeOffset date = DateTimeOffset.Parse(data.date);
        timeText.text = date.LocalDateTime.ToString("d");

        // A preview path that is an existing directory marks a Workshop item, any other non-empty
        // path marks a custom local image, and no path gives the default icon.
        if (!string.IsNullOrEmpty(data.previewImagePath))
        {
            if (Directory.Exists(data.previewImagePath))
            {
                data.sourceType = DataSourceType.WorkshopItem;
                icon.sprite = workshopIcon;
            }
            else
            {
                data.sourceType = DataSourceType.Local;
                icon.sprite = customIcon;
            }
        }
        else
        {
            data.sourceType = DataSourceType.Local;
            icon.sprite = defaultIcon;
        }

        if (previous)
        {
            MenuListRow prevRow = previous.GetComponent<MenuListRow>();
            // Hides this row's date when it equals the previous row's date string or shows the
            // same short date, as with two saves from one day. The return skips the branch below.
            if (prevRow.data.date.Equals(data.date) || (prevRow.timeText.text == timeText.text))
            {
                timeText.gameObject.SetActive(false);
                return;
            }
        }
        // Outside play mode the date is always hidden.
        if (!Application.isPlaying)
        {
            timeText.gameObject.SetActive(false);
        }
        else
        {
            timeText.gameObject.SetActive(true);
        }
    }
}
