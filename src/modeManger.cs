/*
 * Holds only the PlayMode flag, which Program.Frame sets from the edit word.
 */
using UnityEngine;

public class modeManger : MonoBehaviour
{
    public bool PlayMode;
}
