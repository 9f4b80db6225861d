/*
 * Opens the link ID of a TextMeshPro link when the text is clicked, and can recolor a link's
 * characters by editing the mesh vertex colors.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(TextMeshProUGUI))]
public class OpenHyperlinks : MonoBehaviour, IPointerClickHandler
{
  private TMP_Text pTextMeshPro;
  private Camera pCamera;

  // Start is called before the first frame update
  void Start()
  {
    pTextMeshPro = GetComponent<TMP_Text>();
    pCamera = Camera.main;
  }

  void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
  {
    // Hit-tests the current mouse position with no camera; -1 means no link was under the pointer.
    int linkIndex = TMP_TextUtilities.FindIntersectingLink(pTextMeshPro, Input.mousePosition, null);

    if (linkIndex != -1)
    {
      TMP_LinkInfo linkInfo = pTextMeshPro.textInfo.linkInfo[linkIndex];
      Application.OpenURL(linkInfo.GetLinkID());
    }
  }

  /// <summary>
  /// Returns, for each character of the link, a copy of its mesh's color array taken before that
  /// character is recolored.
  /// </summary>
  private List<Color32[]> SetLinkToColor(int linkIndex, Color32 color)
  {
    TMP_LinkInfo linkInfo = pTextMeshPro.textInfo.linkInfo[linkIndex];

    var oldVertColors = new List<Color32[]>();

    for (int i = 0; i < linkInfo.linkTextLength; i++)
    {
      int characterIndex = linkInfo.linkTextfirstCharacterIndex + i;

      var charInfo = pTextMeshPro.textInfo.characterInfo[characterIndex];
      int meshIndex = charInfo.materialReferenceIndex;
      int vertexIndex = charInfo.vertexIndex;

      var vertexColors = pTextMeshPro.textInfo.meshInfo[meshIndex].colors32;
      oldVertColors.Add(vertexColors.ToArray());

      // Only visible characters are recolored; each has four vertices, one per quad corner,
      // starting at vertexIndex.
      if (charInfo.isVisible)
      {
        vertexColors[vertexIndex] = color;
        vertexColors[vertexIndex + 1] = color;
        vertexColors[vertexIndex + 2] = color;
        vertexColors[vertexIndex + 3] = color;
      }
    }

    // Pushes the edited colors to the mesh; without this call the change would not show.
    pTextMeshPro.UpdateVertexData(TMP_VertexDataUpdateFlags.All);
    return oldVertColors;
  }
}
