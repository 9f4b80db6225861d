// Stand-in for TextMeshPro: text components, their link and character info, and the link lookup
// that src/ uses. Not TextMeshPro: written from the callers in src/. Each visible character is a
// box 10 wide and 20 high, in one line from the object's position.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Behaviour
    {
        private string content;

        public TMP_TextInfo textInfo { get; } = new TMP_TextInfo();

        /// <summary>
        /// Setting it reads its &lt;link="id"&gt;...&lt;/link&gt; tags into textInfo.
        /// </summary>
        public string text
        {
            get => content;
            // Unlike TextMeshPro, which fills textInfo when it regenerates the text mesh, this
            // stub fills it at once on every set.
            set
            {
                content = value;
                var links = new List<TMP_LinkInfo>();
                var shown = new StringBuilder();
                int at = 0;
                foreach (Match match in Regex.Matches(value ?? "", "<link=\"(.*?)\">(.*?)</link>"))
                {
                    shown.Append(value, at, match.Index - at);
                    links.Add(new TMP_LinkInfo { id = match.Groups[1].Value, linkTextfirstCharacterIndex = shown.Length, linkTextLength = match.Groups[2].Length });
                    shown.Append(match.Groups[2].Value);
                    at = match.Index + match.Length;
                }
                shown.Append(value ?? "", at, (value ?? "").Length - at);
                Vector3 origin = transform.position;
                textInfo.linkInfo = links.ToArray();
                textInfo.characterInfo = shown.ToString().Select((c, i) => new TMP_CharacterInfo
                {
                    isVisible = !char.IsWhiteSpace(c),
                    vertexIndex = 4 * i,
                    bottomLeft = origin + new Vector3(10 * i, 0, 0)
                }).ToArray();
                textInfo.meshInfo = new[] { new TMP_MeshInfo { colors32 = new Color32[4 * shown.Length] } };
            }
        }

        /// <summary>
        /// Does nothing in this stub; TextMeshPro pushes changed vertex data to the mesh.
        /// </summary>
        public void UpdateVertexData(TMP_VertexDataUpdateFlags flags)
        {
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public enum TMP_VertexDataUpdateFlags { All }

    public class TMP_TextInfo
    {
        public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
        public TMP_MeshInfo[] meshInfo = new TMP_MeshInfo[0];
    }

    public struct TMP_LinkInfo
    {
        internal string id;
        public int linkTextfirstCharacterIndex;
        public int linkTextLength;

        public string GetLinkID() => id;
    }

    public struct TMP_CharacterInfo
    {
        internal Vector3 bottomLeft;
        public bool isVisible;
        public int vertexIndex;
        public int materialReferenceIndex;
    }

    public struct TMP_MeshInfo
    {
        public Color32[] colors32;
    }

    public static class TMP_TextUtilities
    {
        /// <summary>
        /// The index of the link one of whose characters' boxes holds the position, else -1.
        /// </summary>
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
        {
            // The camera is ignored and the position is compared with world-space boxes;
            // TextMeshPro uses the camera to map a screen position onto the text.
            for (int i = 0; i < text.textInfo.linkInfo.Length; i++)
            {
                TMP_LinkInfo link = text.textInfo.linkInfo[i];
                for (int c = link.linkTextfirstCharacterIndex; c < link.linkTextfirstCharacterIndex + link.linkTextLength; c++)
                {
                    Vector3 corner = text.textInfo.characterInfo[c].bottomLeft;
                    if (position.x >= corner.x && position.x < corner.x + 10 && position.y >= corner.y && position.y < corner.y + 20)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }
    }
}
