// Stand-in for TextMeshPro (TMPro), not the package: a label that keeps what it is given.
namespace TMPro;

public class TextMeshProUGUI : UnityEngine.Component
{
    public string text;
    public float fontSize = 36;
    public float lineSpacing;
}
