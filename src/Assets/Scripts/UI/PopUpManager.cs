/*
 * Fades the child interaction prompt in and out over one second with DOTween; Awake hides it at
 * once with a zero-length fade, and the first instance becomes the static instance.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class PopUpManager : MonoBehaviour
{

    public static PopUpManager instance;

    private TextMeshProUGUI interactText;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        interactText = GetComponentInChildren<TextMeshProUGUI>();
        interactText.DOFade(0, 0);

    }


    public void ShowInteractText()
    {
        interactText.DOFade(1, 1);
    }

    public void HideInteractText()
    {
        interactText.DOFade(0, 1);
    }
}
