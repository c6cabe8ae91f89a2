/*
 * Shows and hides a menu panel and passes button clicks to the day manager. Play starts a new game
 * only the first time it is clicked, restart starts one on every click, and quit exits the
 * application.
 */
using KitchenTD.Core;
using UnityEngine;
using UnityEngine.UI;

namespace KitchenTD.UI
{
    public class MenuPanel : MonoBehaviour
    {
        [SerializeField] private Button quitButton;
        [SerializeField] private Button playButton;
        [SerializeField] private Button restartButton;
        [SerializeField] private DayManager dayManager;
        
        /// <summary>
        /// Set by both play and restart, so later play clicks only hide the panel.
        /// </summary>
        private bool _gameStarted = false;

        private void Awake()
        {
            quitButton.onClick.AddListener(HandleQuitClicked);
            playButton.onClick.AddListener(HandlePlayClicked);
            restartButton.onClick.AddListener(HandleRestartClicked);
            
            // Hidden once the listeners are wired, so the panel stays off until Open is called.
            gameObject.SetActive(false);
        }

        public void Open()
        {
            gameObject.SetActive(true);
        }

        private void HandleQuitClicked()
        {
            Application.Quit();
        }

        private void HandlePlayClicked()
        {
            gameObject.SetActive(false);
            if (!_gameStarted)
            {
                _gameStarted = true;
                dayManager.StartNewGame();
            }
        }

        private void HandleRestartClicked()
        {
            gameObject.SetActive(false);
            _gameStarted = true;
            dayManager.StartNewGame();
        }
    }
}
