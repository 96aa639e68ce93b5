/*
 * Persistent singleton that relays the start-game event and fades the screen in on start. On
 * player death or after the win sequence, it fades out and reloads the scene; pressing Escape
 * fades out and quits. UI panels are found by name in Awake and faded with DOTween.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public event System.Action OnStartGame;

    [SerializeField] private AudioClip winSound;
    private Image panelFade;

    private Image panelWin;
    private TextMeshProUGUI winText;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }

        panelFade = GameObject.Find("PanelFade").GetComponent<Image>();
        panelWin = GameObject.Find("PanelWin").GetComponent<Image>();
        winText = GameObject.Find("WinText").GetComponent<TextMeshProUGUI>();

        // OnPlayerDeath is static, so this handler is removed in OnDisable to keep it from
        // outliving the manager.
        PlayerHealth.OnPlayerDeath += GameOver;
    }

    void Start()
    {
        panelFade.DOFade(0, 1);
    }

    public void StartGame()
    {
        OnStartGame?.Invoke();
    }

    public void GameOver()
    {
        StartCoroutine(ResetSccene());
    }

    public void Win()
    {
        SoundManager.instance.PlaySound(winSound);
        StartCoroutine(ShowWinPanel());
    }

    IEnumerator ShowWinPanel()
    {
        // Win timeline: the text and panel fade in from 2 s, GameOver starts at 7 s, and the scene
        // reload happens at 8 s.
        yield return new WaitForSeconds(2);
        winText.DOFade(1f, 1f);
        panelWin.DOFade(1, 1);

        yield return new WaitForSeconds(5);
        GameOver();
    }

    IEnumerator QuitGame()
    {
        panelFade.DOFade(1, 1);
        yield return new WaitForSeconds(1);
        Application.Quit();
    }

    public IEnumerator ResetSccene()
    {
        panelFade.DOFade(1, 1);
        yield return new WaitForSeconds(1);

        // Reloads the current scene by build index, restarting its objects while this
        // DontDestroyOnLoad manager persists.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);

        panelFade.DOFade(0, 1);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            StartCoroutine(QuitGame());
        }
    }

    private void OnDisable()
    {
        PlayerHealth.OnPlayerDeath -= GameOver;
    }
}
