using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the level's time down on this object's Text while the game runs. GamePlay sets
/// timeLeft and currentLevel when it loads the level; at 0 it offers more time once.
/// </summary>
public class timer : MonoBehaviour
{
    public static float timeLeft;
    public static int currentLevel;

    private Text timeText;
    private GamePlay gameplay;

    void Start()
    {
        timeText = GetComponent<Text>();
        gameplay = (GamePlay)FindObjectOfType(typeof(GamePlay));
    }

    void Update()
    {
        if (!GamePlay.GameStart || timeLeft <= 0)
        {
            return;
        }
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0)
        {
            timeLeft = 0;
            gameplay.getMoreTimePanel();
        }
        timeText.text = "Time : " + (int)timeLeft;
    }
}
