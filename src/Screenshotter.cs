/*
 * Empty component with no fields or methods, so attaching it changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Screenshotter : MonoBehaviour
{
}
