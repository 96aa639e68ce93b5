// Stand-in for TextMesh Pro (TMPro): a UI text with its colour. Written from the game's calls, not from its code.
namespace TMPro;

using UnityEngine;

public class TextMeshProUGUI : Behaviour
{
    /// <summary>
    /// A plain field here; setting it rebuilds no mesh, unlike TextMesh Pro.
    /// </summary>
    public string text;
    public Color color = Color.white;
}
