/*
 * Steps through an array of dialogue lines on one panel, showing the speaker name, text and
 * optional portrait of the current line. The next button advances and the skip button ends at
 * once. Either way the panel closes and the callback passed to Show is invoked once.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace KitchenTD.UI
{
    public class DialogueController : MonoBehaviour
    {
        [SerializeField] private GameObject panelRoot;
        [SerializeField] private TMP_Text speakerNameText;
        [SerializeField] private Image portraitImage;
        [SerializeField] private TMP_Text dialogueText;
        [SerializeField] private Button nextButton;
        [SerializeField] private Button skipButton;

        private DialogueLine[] _lines;
        private int _index;
        private System.Action _onComplete;

        private void Awake()
        {
            nextButton.onClick.AddListener(HandleNextClicked);
            skipButton.onClick.AddListener(HandleSkipClicked);
            panelRoot.SetActive(false);
        }

        public void Show(DialogueLine[] lines, System.Action onComplete)
        {
            _onComplete = onComplete;
            // Null or empty input finishes at once, invoking onComplete before Show returns.
            if (lines == null || lines.Length == 0)
            {
                Finish();
                return;
            }

            _lines = lines;
            _index = 0;
            panelRoot.SetActive(true);
            DisplayCurrentLine();
        }

        private void HandleNextClicked()
        {
            _index++;
            // With three lines, the third press of next moves the index to 3 and finishes.
            if (_index >= _lines.Length)
            {
                Finish();
                return;
            }
            DisplayCurrentLine();
        }

        private void HandleSkipClicked()
        {
            Finish();
        }

        private void Finish()
        {
            panelRoot.SetActive(false);
            // The callback is copied and cleared before it is invoked, so each Show fires it at
            // most once, and a callback that calls Show again keeps its new callback.
            var callback = _onComplete;
            _onComplete = null;
            callback?.Invoke();
        }

        private void DisplayCurrentLine()
        {
            var line = _lines[_index];
            speakerNameText.text = line.speakerName;
            dialogueText.text = line.text;
            if (portraitImage != null)
            {
                portraitImage.sprite = line.portrait;
                // A line without a portrait hides the image instead of showing an empty sprite.
                portraitImage.enabled = line.portrait != null;
            }
        }
    }
}
