using UnityEngine;

namespace KitchenTD.UI
{
    /// <summary>
    /// One line of a day's dialogue; a line without a portrait hides the image.
    /// </summary>
    [System.Serializable]
    public class DialogueLine
    {
        public string speakerName;
        public string text;
        public Sprite portrait;
    }
}
