/*
 * Holds game-wide state for the UI: money kept in PlayerPrefs, the info text, the map mark
 * container, and a lose panel shown after a delay. Instance looks up the scene's GameManager on
 * first use and caches it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace LANRIDOR
{
    /// <summary>
    /// Money, the info line, the map marks and the lose screen.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        private static GameManager instance;
        public static GameManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<GameManager>();
                }
                return instance;
            }
        }

        public Text infoText;
        public GameObject losePanel;
        public Transform mapMarksContainer;
        /// <summary>
        /// Seconds between DelayedLose and the lose panel appearing.
        /// </summary>
        public float loseDelay = 2;

        /// <summary>
        /// Kept in PlayerPrefs, so it stays between plays.
        /// </summary>
        public int money
        {
            get
            {
                // GetInt returns 0 for a key that was never set, so a fresh install starts with no
                // money.
                return PlayerPrefs.GetInt("money");
            }
            set
            {
                PlayerPrefs.SetInt("money", value);
            }
        }

        public bool Buy(int price)
        {
            // Refuses without touching money when it falls short. An exact amount is accepted, for
            // example 150 paid from 150 leaves 0.
            if (money < price) return false;
            money -= price;
            return true;
        }

        public void AddMoney(int amount)
        {
            money += amount;
        }

        public void ShowInfo(string text)
        {
            infoText.text = text;
        }

        public void DelayedLose()
        {
            // The panel appears loseDelay seconds later through a coroutine, not at once.
            StartCoroutine(LoseCoroutine());
        }

        IEnumerator LoseCoroutine()
        {
            yield return new WaitForSeconds(loseDelay);
            losePanel.SetActive(true);
        }
    }
}
