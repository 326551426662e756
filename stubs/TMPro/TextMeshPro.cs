// Stand-in for TextMesh Pro's TextMeshPro: a text component.
namespace TMPro
{
	public class TextMeshPro : TMP_Text
	{
	}
}
