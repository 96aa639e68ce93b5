/*
 * Shows an item's name and description through the Show and Hide animator states, with isOpen
 * making each call act only once per state.
 */
using TMPro;
using UnityEngine;

public class ToolTipItems : MonoBehaviour
{

    public static ToolTipItems Instance;

    [SerializeField]
    private TextMeshProUGUI itemNameText;

    [SerializeField]
    private TextMeshProUGUI itemDescriptionText;

    private Animator animator;

    private bool isOpen;
    private void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
        }
        animator = GetComponent<Animator>();
    }
    public void SetToolTip(string itemName  , string itemDescription)
    {
        // While open, further SetToolTip calls are ignored, so the text changes only after Hide
        // has run.
        if (!isOpen)
        {
            itemNameText.text = itemName;
            itemDescriptionText.text = itemDescription;
            animator.Play("Show");
            isOpen = true;
        }
    }

    public void Hide()
    {
        if (isOpen)
        {
            animator.Play("Hide");
            isOpen = false;
        }
    }
}
