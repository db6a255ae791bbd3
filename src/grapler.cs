/*
 * Holds only the grappling flag, which Program.Frame sets on every frame.
 */
using UnityEngine;

public class grapler : MonoBehaviour
{
    public bool grappling;
}
