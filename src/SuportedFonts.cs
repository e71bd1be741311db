/*
 * Holds inspector-assigned arrays of fonts, font materials and bitmap-font prefabs.
 */
using UnityEngine;

public class SuportedFonts : MonoBehaviour
{
    public Font[] fontGui;
    public Font[] fontScena;
    public Font[] fontInterfete;

    public Material[] materialFontScena;

    //bitmap fonts
    public GameObject[] bitmapFontPrefabs;
}
