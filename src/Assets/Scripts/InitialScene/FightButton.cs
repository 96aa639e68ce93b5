/*
 * Wires the attached Button so a click starts the game through GameManager and plays the parent
 * canvas's HideMenu animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class FightButton : MonoBehaviour
{
    private Button playButton;
    private Animator canvasAnimator;
    private void Awake()
    {
        canvasAnimator = GetComponentInParent<Animator>();
        playButton = GetComponent<Button>();
        playButton.onClick.AddListener(() =>
        {
            GameManager.instance.StartGame();
            canvasAnimator.Play("HideMenu");
        });
    }
}
